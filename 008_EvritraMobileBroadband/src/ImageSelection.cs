/*
 * A two-value choice: Error, which is zero and the default, or Warning.
 */
namespace Evritra.MobileBroadband
{
    public enum ImageSelection { Error, Warning };
}

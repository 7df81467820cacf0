/*
 * Converts bytes to kilobytes by dividing by 1024: 2048 gives 2.
 */
namespace DetectWanInterface
{
	public class DetectWanConversions
	{
		public static double ConvertToKilobytes(double nBytesSent)
		{
			double nKBytesSent = (nBytesSent / (double)1024);
			
			return nKBytesSent;
		}
	}
}

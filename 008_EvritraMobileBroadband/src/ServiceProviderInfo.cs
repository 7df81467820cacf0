namespace Evritra.MobileBroadband
{
    /// <summary>
    /// One provider row of the service-provider data. It is the library's Wananc.SpInfo, with the
    /// member names this program uses.
    /// </summary>
    public class ServiceProviderInfo : Wananc.SpInfo
    {
        public ServiceProviderInfo()
        {
        }

        public ServiceProviderInfo(ServiceProviderInfo info) : base(info)
        {
        }

        public string CarrierId
        {
            get { return CarrierID; }
            set { CarrierID = value; }
        }

        public string Mccmnc
        {
            get { return MccMnc; }
            set { MccMnc = value; }
        }

        public string TagFileName
        {
            get { return TagfileName; }
            set { TagfileName = value; }
        }

        public string ExclusiveTagFileName
        {
            get { return ExclusiveTagfileName; }
            set { ExclusiveTagfileName = value; }
        }
    }
}

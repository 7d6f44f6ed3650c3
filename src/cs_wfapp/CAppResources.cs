namespace cs_wfapp
{
    /// <summary>
    /// Product and company texts the main form shows and builds its registry path from; the
    /// constructor fills them from the resources.
    /// </summary>
    public class CAppResources
    {
        public string strProductGroup;
        public string strProductNameShort;
        public string strProductName;
        public string strCompanyName;
        public string strCompanyNameShort;
        public string strCompanyWeb;
        public string strProductWeb;
    }
}

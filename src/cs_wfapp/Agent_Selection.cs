namespace cs_wfapp
{
    /// <summary>
    /// One agent of the farm and whether the kernel settings go to it.
    /// </summary>
    public struct Agent_Selection
    {
        public CarbonIntFarm.AGENT_IDENTIFIER agent;
        public bool selected;
    }
}

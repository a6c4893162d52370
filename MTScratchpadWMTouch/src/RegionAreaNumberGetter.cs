namespace Microsoft.Samples.Touch.MTScratchpadWMTouch
{
    /// <summary>
    /// Each region is its own area: the number sent is the region number.
    /// </summary>
    public class RegionAreaNumberGetter : IAreaNumberGetter
    {
        public int GetNumber(int regionId, int areaCount)
        {
            return regionId;
        }
    }
}

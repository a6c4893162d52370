/*
 * Declares a lookup from a region id and area count to a number.
 */
namespace Microsoft.Samples.Touch.MTScratchpadWMTouch
{
    public interface IAreaNumberGetter
    {
        int GetNumber(int regionId, int areaCount);
    }
}

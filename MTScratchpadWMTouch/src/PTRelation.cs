/*
 * Classifies a point against a shape as outside, inside, or on one of its four sides or four
 * corners.
 */
namespace Microsoft.Samples.Touch.MTScratchpadWMTouch
{
    public enum PTRelation
    {
        Outside = 0,
        Inside = 1,
        OnTop = 2,
        OnButtom = 3,
        OnLeft = 4,
        OnRight = 5,
        OnTopLeft = 6,
        OnTopRight = 7,
        OnBottomLeft = 8,
        OnBottomRight = 9
    }
}

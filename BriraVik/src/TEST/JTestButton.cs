/*
 * Test button that hands position, size, shape, text, icon and colour to the base class and itself
 * sets only Id.
 */
using NJM;
using NJM.Model;

namespace BriraVik.TEST
{
    [System.Runtime.Serialization.DataContract]
    public class JTestButton : CommonJmButton
    {
        public JTestButton(string id, uint x, uint y, double width, double height, Figures fType, string text, string iconPath, double figureParam, uint backColor)
            :base(x, y, width, height, fType, text, iconPath, figureParam, backColor)
        {
            Id = id;
        }
    }
}

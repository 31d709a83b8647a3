/*
 * Icon holding SVG XML that SvgConverter's ToBitmapImage can render.
 */
using System.Xml;

namespace BriraVik.NewDesign.Utils.ImageUtils.Entities
{
    public class TemplateSvgIconEntity : BaseIconEntity
    {
        public XmlDocument Template { get; set; }
    }
}

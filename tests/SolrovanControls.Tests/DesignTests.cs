using System.Drawing;
using Solrovan.VisualDesign;
using Solrovan.VisualDesign.Primitives;
using Xunit;

namespace SolrovanControls.Tests
{
    /// <summary>
    /// The vector designer's drawing: objects drawn into the view's image at its zoom and scroll.
    /// The designer control itself (Components.Design) takes its page from the default printer,
    /// and this machine has none, so the objects are drawn on a sheet without a page here.
    /// </summary>
    public class DesignTests
    {
        class Sheet : AVDesignDrawing, IVDesignProperties
        {
            public Sheet(int width, int height)
            {
                Image = new Bitmap(width, height);
                GraphicEd = Graphics.FromImage(Image);
            }

            protected override void PageDraw() { }

            public AVDesignDrawing DesignDraw { get { return this; } }
        }

        [Fact]
        public void DesignObjects_AreDrawnAtTheirPlaceInTheView()
        {
            var sheet = new Sheet(300, 200);
            var box = new VDesignObjectRectangle(sheet, "box") { Location = new Point(10, 10), Size = new Size(50, 30) };
            var far = new VDesignObjectCircle(sheet, "far") { Location = new Point(400, 10), Size = new Size(20, 20) };

            sheet.BeginRedraw();
            box.Draw();
            Assert.Equal(Color.Azure.ToArgb(), ((Bitmap)sheet.Image).GetPixel(30, 20).ToArgb());
            Assert.Equal(Color.White.ToArgb(), ((Bitmap)sheet.Image).GetPixel(100, 60).ToArgb());
            Assert.False(far.InView);

            // 200 % and scrolled right by 100: the box now covers (-180, 20) to (-80, 80), the
            // circle (600, 20) to (640, 60) on the screen.
            sheet.Mashtab = 200;
            sheet.ViewX = 100;
            sheet.BeginRedraw();
            box.Draw();
            Assert.False(box.InView);
            Assert.Equal(Color.White.ToArgb(), ((Bitmap)sheet.Image).GetPixel(30, 20).ToArgb());
            sheet.ViewX = 380;
            far.Draw();
            Assert.True(far.InView);
            Assert.Equal(Color.LightGreen.ToArgb(), ((Bitmap)sheet.Image).GetPixel(60, 40).ToArgb());
        }
    }
}

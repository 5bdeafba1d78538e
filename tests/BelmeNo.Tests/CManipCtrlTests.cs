/*
 * Checks CManipCtrl on WinForms buttons and forms. CreerImagesFromButton returns the button's
 * picture as a separate copy at index 0 and a gray version at index 1, taking the background image
 * first when there is one. Griser and Degriser then put one of these images on the button and
 * toggle Enabled. GetNewColor shifts each channel within 0 to 255. MakeTransparenceBackGImg makes
 * a form's green background its transparency key.
 */
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace BelmeNo.Tests
{
    public class CManipCtrlTests
    {
        /// <summary>
        /// A 4 × 4 bitmap filled with one color.
        /// </summary>
        private static Bitmap Uni(Color couleur)
        {
            Bitmap bmp = new Bitmap(4, 4);
            using (Graphics g = Graphics.FromImage(bmp)) g.Clear(couleur);
            return bmp;
        }

        private static void AssertGris(Color attendu, Color obtenu)
        {
            // Allows 2 units either side of the expected red channel and requires green and blue
            // to equal red, that is, a gray.
            Assert.InRange(obtenu.R, attendu.R - 2, attendu.R + 2);
            Assert.Equal(obtenu.R, obtenu.G);
            Assert.Equal(obtenu.R, obtenu.B);
        }

        [Fact]
        public void GriserEtDegriserUnBouton()
        {
            Button btn = new Button { Image = Uni(Color.Red) };

            Image[] images = CManipCtrl.CreerImagesFromButton(btn);
            Assert.NotSame(btn.Image, images[0]);
            Assert.Equal(Color.Red.ToArgb(), ((Bitmap)images[0]).GetPixel(1, 1).ToArgb());
            // Pure red turns into a gray near 76.
            AssertGris(Color.FromArgb(76, 76, 76), ((Bitmap)images[1]).GetPixel(1, 1));

            CManipCtrl.Griser(images[1], btn);
            Assert.False(btn.Enabled);
            Assert.Same(images[1], btn.Image);
            CManipCtrl.Degriser(images[0], btn);
            Assert.True(btn.Enabled);
            Assert.Same(images[0], btn.Image);
        }

        [Fact]
        public void ImageDeFondPrioritaire()
        {
            Button btn = new Button { BackgroundImage = Uni(Color.Blue), Image = Uni(Color.Red) };

            Image[] images = CManipCtrl.CreerImagesFromButton(btn);
            Assert.Equal(Color.Blue.ToArgb(), ((Bitmap)images[0]).GetPixel(0, 0).ToArgb());
            CManipCtrl.Griser(images[1], btn);
            // With a background image present, graying replaces that image and leaves Image alone.
            Assert.Same(images[1], btn.BackgroundImage);
            Assert.NotSame(images[1], btn.Image);
        }

        [Fact]
        public void BoutonSansImageLeve()
        {
            // A button with no image throws.
            Assert.ThrowsAny<System.Exception>(() => CManipCtrl.CreerImagesFromButton(new Button()));
        }

        [Fact]
        public void NouvelleCouleurBornee()
        {
            // 20 is added to each channel and the result is clamped: 250 + 20 = 270 becomes 255,
            // 10 becomes 30 and 100 becomes 120.
            Assert.Equal(Color.FromArgb(255, 30, 120), CManipCtrl.GetNewColor(Color.FromArgb(250, 10, 100), 20));
            // 10 − 20 is clamped to 0 and 100 − 20 gives 80. The expected color is opaque, so the
            // source alpha of 128 is not kept.
            Assert.Equal(Color.FromArgb(0, 0, 80), CManipCtrl.GetNewColor(Color.FromArgb(128, 10, 10, 100), -20));
        }

        [Fact]
        public void FondDeFormeTransparent()
        {
            Bitmap fond = Uni(Color.Green);
            // The only non-green pixel sits at (0, 0), so a green key shows the key is not read
            // from the top-left pixel.
            fond.SetPixel(0, 0, Color.Blue);
            using (Form frm = new Form { BackgroundImage = fond })
            {
                CManipCtrl.MakeTransparenceBackGImg(frm);

                Assert.Equal(Color.Green.ToArgb(), frm.TransparencyKey.ToArgb());
                Assert.Equal(Color.Green.ToArgb(), frm.BackColor.ToArgb());
                Bitmap resultat = (Bitmap)frm.BackgroundImage;
                // Green pixels become fully transparent while the blue one keeps its color.
                Assert.Equal(0, resultat.GetPixel(1, 1).A);
                Assert.Equal(Color.Blue.ToArgb(), resultat.GetPixel(0, 0).ToArgb());
            }
        }
    }
}

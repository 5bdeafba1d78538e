using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace BelmeNo
{
    /// <summary>
    /// Classe d'outils pour la manipulation des contrôles
    /// </summary>
    public class CManipCtrl
    {
        /// <summary>
        /// Value of the Windows system-command message, passed as wMsg to SendMessage.
        /// </summary>
        public const int WM_SYSCOMMAND = 0x0112; // Windows Message - SYSTEM COMMAND 
        [DllImport("User32.dll", EntryPoint = "SendMessageA")]
        /// <summary>
        /// Permet de Déplacer la Fenetre
        /// </summary>
        public static extern Int32 SendMessage(IntPtr hwnd,
                        Int32 wMsg, Int32 wParam, bool lParam);

        [DllImportAttribute("User32.dll")]
        public static extern Boolean ReleaseCapture();


        /// <summary>
        /// grise un bouton, en fonction de l'image passer en parametre (Visible sous windows Xp)
        /// </summary>
        public static Bitmap AppliquerGrisage(Image img)
        {
            // The result is a new bitmap of the same size, so the caller's image is never changed.
            Bitmap newImg = new Bitmap(img.Width, img.Height);
            Graphics gfx = Graphics.FromImage(newImg);

            // Each output channel gets .3R + .59G + .11B, so R, G and B come out equal and the
            // pixel turns grey. Alpha passes through unchanged. Example: pure red (255,0,0)
            // becomes about (76,76,76).
            ColorMatrix clrMatrix = new ColorMatrix(new float[][]{
                             new float[] { .3f, .3f, .3f, 0, 0 },
                             new float[] { .59f, .59f, .59f, 0, 0 },
                             new float[] { .11f, .11f, .11f, 0, 0 },
                             new float[] { 0, 0, 0, 1, 0, 0 },
                             new float[] { 0, 0, 0, 0, 1, 0 },
                             new float[] { 0, 0, 0, 0, 0, 1 }});
            ImageAttributes ImgAttributes = new ImageAttributes();
            ImgAttributes.SetColorMatrix(clrMatrix);
            // The source rectangle matches the destination and uses pixel units, so the image is
            // copied one-to-one with no scaling.
            gfx.DrawImage(img, new Rectangle(0, 0, img.Width, img.Height), 0, 0, img.Width, img.Height, GraphicsUnit.Pixel, ImgAttributes);
            // The Graphics is released before returning, leaving the caller as sole owner of the
            // bitmap.
            gfx.Dispose();
            ImgAttributes.Dispose();
            return newImg;
        }

        /// <summary>
        /// creer les images à partir du boutton passé en parametre (l'image grisée pour un BTN non actif)
        /// </summary>
        public static Image[] CreerImagesFromButton(Button btn)
        {
            // Index 0 holds the normal image and index 1 the greyed copy.
            Image[] arrImg = new Image[2];
            if (btn.BackgroundImage != null)
            {
                // The clone keeps the stored images separate from later changes to the button. The
                // cast throws if the image is not a Bitmap, and if both images are null the else
                // branch throws.
                arrImg[0] = (Bitmap)btn.BackgroundImage.Clone();
            }
            else
            {
                arrImg[0] = (Bitmap)btn.Image.Clone();
            }
            // The grey version is built from the clone, not from the button's own image.
            arrImg[1] = AppliquerGrisage(arrImg[0]);
            return arrImg;

        }

        
        /// <summary>
        /// griser un ctrl, en fonction de l'image en paramètre 
        /// </summary>
        public static void Griser(Image imageGrisee, Button btn)
        {
            // The image slot is chosen the same way as in CreerImagesFromButton: the background
            // image if one is set, otherwise Image.
            btn.Enabled = false;
            if (btn.BackgroundImage != null)
            {
                btn.BackgroundImage = imageGrisee;
            }
            else
            {
                btn.Image = imageGrisee;
            }
        }

        /// <summary>
        /// Dégriser un ctrl, en remettant l'image en paramètre
        /// </summary>
        public static void Degriser(Image imageDegrisee, Button btn)
        {
            // This mirrors Griser and picks the same image slot.
            btn.Enabled = true;
            if (btn.BackgroundImage != null)
            {
                btn.BackgroundImage = imageDegrisee;
            }
            else
            {
                btn.Image = imageDegrisee;
            }

        }

        /// <summary>
        /// Fonction qui permet de rendre l'image de la forme transparente
        /// La couleur de transparence est celle du pixel (1,1) de l'image de fond
        /// </summary>
        public static void MakeTransparenceBackGImg(Form frm)
        {
            // Récuperation de l'image de fond en bitmap
            Bitmap bitmapFond = (Bitmap)frm.BackgroundImage;

            // The background must be a Bitmap at least 2x2 pixels. The colour at (1,1) becomes the
            // form's transparency key.
            frm.TransparencyKey = bitmapFond.GetPixel(1, 1);
            // This alters the background bitmap in place; the form's own image object is the one
            // that changes.
            bitmapFond.MakeTransparent(frm.TransparencyKey);

            frm.BackgroundImage = bitmapFond;
            // The back colour is set to the key so areas not covered by the image are also
            // see-through.
            frm.BackColor = frm.TransparencyKey;          
        }


        /// <summary>
        /// The same offset is added to R, G and B, and each is clamped to 0..255. The source alpha
        /// is dropped, so the result is opaque. Example: (250,10,100) with +20 gives (255,30,120).
        /// </summary>
        public static Color GetNewColor(Color colorBase, int addValue)
        {
            int R = colorBase.R + addValue;
            R = (R < 0) ? 0 : R;
            R = (R > 255) ? 255 : R;

            int G = colorBase.G + addValue;
            G = (G < 0) ? 0 : G;
            G = (G > 255) ? 255 : G;

            int B = colorBase.B + addValue;
            B = (B < 0) ? 0 : B;
            B = (B > 255) ? 255 : B;

            return Color.FromArgb(R, G, B);

        }

    }
}

/*
 * Converts a user-chosen picture into recolored pixels and writes them out as raw
 * one-byte-per-pixel files or as a BMP. Each button handler loads the picture through an
 * OpenFileDialog into a standalone Bitmap. It then passes that Bitmap to to8bit, which replaces
 * every pixel in place with the color from Nearest.GetNearestVGAColor and drives the progress bar.
 * For the two .dat outputs, each recolored pixel is formatted as six lowercase hex digits and
 * looked up by getColor to get one code byte. fon.dat needs exactly 320×200, and ScaleImage is
 * offered when the size differs; selector.dat accepts up to 255×200 and starts with a two-byte
 * size header. Form1_Load loads an embedded font into private_fonts for the two labels.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text;
using System.IO;
using System.Windows.Forms;
using forVGA.Properties;

namespace forVGA
{
    public partial class Form1 : Form
    {
        public Form1()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Holds the font loaded from resources in Form1_Load; the labels' Font objects point into
        /// it, so it must stay alive until the form is disposed.
        /// </summary>
        private System.Drawing.Text.PrivateFontCollection private_fonts = new System.Drawing.Text.PrivateFontCollection();

        /// <summary>
        /// Writes fon.dat as 64000 bytes with no header, one code byte per pixel, row by row from
        /// top to bottom and left to right; the caller must pass an image at least 320×200, which
        /// button1_Click ensures by checking the size or scaling first.
        /// </summary>
        void createFon(Bitmap img, string path)
        {
            // Recoloring runs before the file is touched, so the output is only opened once the
            // pixels already hold their final colors.
            img = to8bit(img);
            // The target path is relative, so the file lands in the process's current working
            // directory.
            if (File.Exists(path)) File.Delete(path);
            FileStream fon = File.Create(path);
            string hex = "";
            string temp;
            // The loop bounds are fixed at 200 rows by 320 columns rather than read from the
            // image, so a smaller image would throw from GetPixel.
            for (int Y = 0; Y < 200; Y++)
            {
                for (int X = 0; X < 320; X++)
                {
                    int r = img.GetPixel(X, Y).R;
                    int g = img.GetPixel(X, Y).G;
                    int b = img.GetPixel(X, Y).B;
                    hex = "";
                    // Each channel becomes two hex digits: for example r = 9 gives "9", which is
                    // padded to "09", while r = 102 gives "66" as is; so (102,102,255) produces
                    // "6666ff".
                    temp = Convert.ToString(r, 16);
                    if (temp.Length == 1) hex += "0" + Convert.ToString(r, 16);
                    else hex += Convert.ToString(r, 16);
                    temp = Convert.ToString(g, 16);
                    if (temp.Length == 1) hex += "0" + Convert.ToString(g, 16);
                    else hex += Convert.ToString(g, 16);
                    temp = Convert.ToString(b, 16);
                    if (temp.Length == 1) hex += "0" + Convert.ToString(b, 16);
                    else hex += Convert.ToString(b, 16);
                    hex = hex.ToLower();
                    // The string must match a getColor key exactly; any color with no listed key
                    // is written as 255.
                    fon.WriteByte(getColor(hex));
                }
            }
            fon.Close();
        }

        /// <summary>
        /// Handles the fon.dat output: it loads the picture, asks before scaling anything that is
        /// not 320×200, and then hands a 320×200 bitmap to createFon.
        /// </summary>
        void button1_Click(object sender, EventArgs e)
        {
            string path = "";
            string save = "";
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "Image Files(*.BMP;*.JPG;*.GIF;*.PNG)|*.BMP;*.JPG;*.GIF;*.PNG";
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                path = dlg.FileName;
                save = "fon.dat";
                Bitmap img;
                // Image.FromFile keeps the file locked while the Image lives, so the pixels are
                // copied into a separate Bitmap and the original is disposed at once.
                using (Image file = Image.FromFile(path)) img = new Bitmap(file);
                if (img.Width != 320 || img.Height != 200)
                {
                    DialogResult mBox = MessageBox.Show("Картинка имеет отличный размер от 320х200!\n" +
                                                        "Её прийдется заскелить. Продолжаем?", "Warning!", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    if (mBox == DialogResult.Yes)
                    {
                        // ScaleImage always returns a bitmap of exactly 320×200, so createFon's
                        // fixed loop bounds hold on this path.
                        img = new Bitmap(ScaleImage(img, 320, 200));
                        createFon(img, save);
                    }
                    else
                    {
                        // Declining the scale writes nothing, and any existing fon.dat is left
                        // untouched.
                        MessageBox.Show("Ок... Ищи другую картинку", ":(", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else createFon(img, save);
            }
        }

        /// <summary>
        /// Mutates the passed bitmap pixel by pixel and returns that same instance, so callers'
        /// earlier references see the new colors as well.
        /// </summary>
        private Bitmap to8bit(Bitmap sourse)
        {
            // The buttons and the window's control box are disabled for the duration, because
            // Application.DoEvents below lets other UI messages run while the loop is in progress.
            button1.Enabled = false;
            button2.Enabled = false;
            button3.Enabled = false;
            ControlBox = false;
            // Enlarging the form reveals the progress bar, which sits below the form's initial
            // client area; the form is set back to height 223 once the run is over.
            this.Height = 257;
            // Maximum equals the pixel count, and Value starts at 0 and rises by one per pixel, so
            // it reaches Maximum exactly; for example, 320×200 gives 64000 steps.
            progressBar1.Maximum = sourse.Height * sourse.Width;
            try
            {
                Color pixelColor;
                for (int Y = 0; Y < sourse.Height; Y++)
                {
                    for (int X = 0; X < sourse.Width; X++)
                    {
                        pixelColor = sourse.GetPixel(X, Y);
                        // GetPixel and SetPixel are called once for each pixel, so the running
                        // time grows linearly with the area.
                        sourse.SetPixel(X, Y, Nearest.GetNearestVGAColor(pixelColor));
                        progressBar1.Value += 1;
                    };
                    // Pumping messages once per row lets the progress bar repaint; a 320×200 image
                    // yields 200 calls.
                    Application.DoEvents();
                }
                MessageBox.Show("Completed", "Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch
            {
                // On any exception, only this message is shown; the cleanup below still runs, and
                // the partly recolored bitmap is returned to the caller, which goes on to write
                // it.
                MessageBox.Show("Что-то сломалось", "Упс..", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Restoring Maximum and resetting Value to 0 lets the next call start its count
            // cleanly.
            progressBar1.Maximum = 100;
            progressBar1.Value = 0;
            this.Height = 223;
            button1.Enabled = true;
            button2.Enabled = true;
            button3.Enabled = true;
            ControlBox = true;
            return sourse;
        }
        /// <summary>
        /// Maps a six-character lowercase hex RGB string to a code byte by exact literal match. Any
        /// unmatched string, including uppercase or unpadded input, yields 255. The codes are not
        /// contiguous: 16 and 31 are never produced, the highest listed code is 247, and 255
        /// appears only as the fallback.
        /// </summary>
        private byte getColor(string color)
        {
            byte code = 255;
            switch (color)
            {
                case "000000": code = 0; break;
                case "000099": code = 1; break;
                case "009900": code = 2; break;
                case "009999": code = 3; break;
                case "990000": code = 4; break;
                case "990099": code = 5; break;
                case "996600": code = 6; break;
                case "999999": code = 7; break;
                case "666666": code = 8; break;
                case "6666ff": code = 9; break;
                case "66ff66": code = 10; break;
                case "66ffff": code = 11; break;
                case "ff6666": code = 12; break;
                case "ff66ff": code = 13; break;
                case "ffff66": code = 14; break;
                case "ffffff": code = 15; break;

                case "101010": code = 17; break;
                case "202020": code = 18; break;
                case "353535": code = 19; break;
                case "454545": code = 20; break;
                case "555555": code = 21; break;
                case "656565": code = 22; break;
                case "757575": code = 23; break;
                case "8a8a8a": code = 24; break;
                case "9a9a9a": code = 25; break;
                case "aaaaaa": code = 26; break;
                case "bababa": code = 27; break;
                case "cacaca": code = 28; break;
                case "dfdfdf": code = 29; break;
                case "efefef": code = 30; break;

                case "0000ff": code = 32; break;
                case "4100ff": code = 33; break;
                case "8200ff": code = 34; break;
                case "be00ff": code = 35; break;
                case "ff00ff": code = 36; break;
                case "ff00be": code = 37; break;
                case "ff0082": code = 38; break;
                case "ff0041": code = 39; break;
                case "ff0000": code = 40; break;
                case "ff4100": code = 41; break;
                case "ff8200": code = 42; break;
                case "ffbe00": code = 43; break;
                case "ffff00": code = 44; break;
                case "beff00": code = 45; break;
                case "82ff00": code = 46; break;
                case "41ff00": code = 47; break;
                case "00ff00": code = 48; break;
                case "00ff41": code = 49; break;
                case "00ff82": code = 50; break;
                case "00ffbe": code = 51; break;
                case "00ffff": code = 52; break;
                case "00beff": code = 53; break;
                case "0082ff": code = 54; break;
                case "0041ff": code = 55; break;
                case "8282ff": code = 56; break;
                case "9e82ff": code = 57; break;
                case "be82ff": code = 58; break;
                case "df82ff": code = 59; break;
                case "ff82ff": code = 60; break;
                case "ff82df": code = 61; break;
                case "ff82be": code = 62; break;
                case "ff829e": code = 63; break;
                case "ff8282": code = 64; break;
                case "ff9e82": code = 65; break;
                case "ffbe82": code = 66; break;
                case "ffdf82": code = 67; break;
                case "ffff82": code = 68; break;
                case "dfff82": code = 69; break;
                case "beff82": code = 70; break;
                case "9eff82": code = 71; break;
                case "82ff82": code = 72; break;
                case "82ff9e": code = 73; break;
                case "82ffbe": code = 74; break;
                case "82ffdf": code = 75; break;
                case "82ffff": code = 76; break;
                case "82dfff": code = 77; break;
                case "82beff": code = 78; break;
                case "829eff": code = 79; break;
                case "babaff": code = 80; break;
                case "cabaff": code = 81; break;
                case "dfbaff": code = 82; break;
                case "efbaff": code = 83; break;
                case "ffbaff": code = 84; break;
                case "ffbaef": code = 85; break;
                case "ffbadf": code = 86; break;
                case "ffbaca": code = 87; break;
                case "ffbaba": code = 88; break;
                case "ffcaba": code = 89; break;
                case "ffdfba": code = 90; break;
                case "ffefba": code = 91; break;
                case "ffffba": code = 92; break;
                case "efffba": code = 93; break;
                case "dfffba": code = 94; break;
                case "caffba": code = 95; break;
                case "baffba": code = 96; break;
                case "baffca": code = 97; break;
                case "baffdf": code = 98; break;
                case "baffef": code = 99; break;
                case "baffff": code = 100; break;
                case "baefff": code = 101; break;
                case "badfff": code = 102; break;
                case "bacaff": code = 103; break;

                case "000071": code = 104; break;
                case "1c0071": code = 105; break;
                case "390071": code = 106; break;
                case "550071": code = 107; break;
                case "710071": code = 108; break;
                case "710055": code = 109; break;
                case "710039": code = 110; break;
                case "71001c": code = 111; break;
                case "710000": code = 112; break;
                case "711c00": code = 113; break;
                case "713900": code = 114; break;
                case "715500": code = 115; break;
                case "717100": code = 116; break;
                case "557100": code = 117; break;
                case "397100": code = 118; break;
                case "1c7100": code = 119; break;
                case "007100": code = 120; break;
                case "00711c": code = 121; break;
                case "007139": code = 122; break;
                case "007155": code = 123; break;
                case "007171": code = 124; break;
                case "005571": code = 125; break;
                case "003971": code = 126; break;
                case "001c71": code = 127; break;
                case "393971": code = 128; break;
                case "453971": code = 129; break;
                case "553971": code = 130; break;
                case "613971": code = 131; break;
                case "713971": code = 132; break;
                case "713961": code = 133; break;
                case "713955": code = 134; break;
                case "713945": code = 135; break;
                case "713939": code = 136; break;
                case "714539": code = 137; break;
                case "715539": code = 138; break;
                case "716139": code = 139; break;
                case "717139": code = 140; break;
                case "617139": code = 141; break;
                case "557139": code = 142; break;
                case "457139": code = 143; break;
                case "397139": code = 144; break;
                case "397145": code = 145; break;
                case "397155": code = 146; break;
                case "397161": code = 147; break;
                case "397171": code = 148; break;
                case "396171": code = 149; break;
                case "395571": code = 150; break;
                case "394571": code = 151; break;
                case "515171": code = 152; break;
                case "595171": code = 153; break;
                case "615171": code = 154; break;
                case "695171": code = 155; break;
                case "715171": code = 156; break;
                case "715169": code = 157; break;
                case "715161": code = 158; break;
                case "715159": code = 159; break;
                case "715151": code = 160; break;
                case "715951": code = 161; break;
                case "716151": code = 162; break;
                case "716951": code = 163; break;
                case "717151": code = 164; break;
                case "697151": code = 165; break;
                case "617151": code = 166; break;
                case "597151": code = 167; break;
                case "517151": code = 168; break;
                case "517159": code = 169; break;
                case "517161": code = 170; break;
                case "517169": code = 171; break;
                case "517171": code = 172; break;
                case "516971": code = 173; break;
                case "516171": code = 174; break;
                case "515971": code = 175; break;

                case "000041": code = 176; break;
                case "100041": code = 177; break;
                case "200041": code = 178; break;
                case "310041": code = 179; break;
                case "410041": code = 180; break;
                case "410031": code = 181; break;
                case "410020": code = 182; break;
                case "410010": code = 183; break;
                case "410000": code = 184; break;
                case "411000": code = 185; break;
                case "412000": code = 186; break;
                case "413100": code = 187; break;
                case "414100": code = 188; break;
                case "314100": code = 189; break;
                case "204100": code = 190; break;
                case "104100": code = 191; break;
                case "004100": code = 192; break;
                case "004110": code = 193; break;
                case "004120": code = 194; break;
                case "004131": code = 195; break;
                case "004141": code = 196; break;
                case "003141": code = 197; break;
                case "002041": code = 198; break;
                case "001041": code = 199; break;
                case "202041": code = 200; break;
                case "282041": code = 201; break;
                case "312041": code = 202; break;
                case "392041": code = 203; break;
                case "412041": code = 204; break;
                case "412039": code = 205; break;
                case "412031": code = 206; break;
                case "412028": code = 207; break;
                case "412020": code = 208; break;
                case "412820": code = 209; break;
                case "413120": code = 210; break;
                case "413920": code = 211; break;
                case "414120": code = 212; break;
                case "394120": code = 213; break;
                case "314120": code = 214; break;
                case "284120": code = 215; break;
                case "204120": code = 216; break;
                case "204128": code = 217; break;
                case "204131": code = 218; break;
                case "204139": code = 219; break;
                case "204141": code = 220; break;
                case "203941": code = 221; break;
                case "203141": code = 222; break;
                case "202841": code = 223; break;
                case "2d2d41": code = 224; break;
                case "312d41": code = 225; break;
                case "352d41": code = 226; break;
                case "3d2d41": code = 227; break;
                case "412d41": code = 228; break;
                case "412d3d": code = 229; break;
                case "412d35": code = 230; break;
                case "412d31": code = 231; break;
                case "412d2d": code = 232; break;
                case "41312d": code = 233; break;
                case "41352d": code = 234; break;
                case "413d2d": code = 235; break;
                case "41412d": code = 236; break;
                case "3d412d": code = 237; break;
                case "35412d": code = 238; break;
                case "31412d": code = 239; break;
                case "2d412d": code = 240; break;
                case "2d4131": code = 241; break;
                case "2d4135": code = 242; break;
                case "2d413d": code = 243; break;
                case "2d4141": code = 244; break;
                case "2d3d41": code = 245; break;
                case "2d3541": code = 246; break;
                case "2d3141": code = 247; break;
            }
            return code;
        }
        /// <summary>
        /// Handles the selector.dat output for pictures up to 255×200. The file layout is the width
        /// byte, the height byte, and then width×height code bytes row by row; for example, 255×200
        /// gives 2 + 51000 = 51002 bytes.
        /// </summary>
        void button2_Click(object sender, EventArgs e)
        {
            string path = "";
            string save = "";
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "Image Files(*.BMP;*.JPG;*.GIF;*.PNG)|*.BMP;*.JPG;*.GIF;*.PNG";
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                path = dlg.FileName;
                save = "selector.dat";
                Bitmap img;
                using (Image file = Image.FromFile(path)) img = new Bitmap(file);
                if (File.Exists(save))
                    File.Delete(save);
                // The file is created before the size check, so rejecting an oversized picture
                // still leaves an empty selector.dat behind.
                FileStream fon = File.Create(save);
                // The limits keep each dimension within one byte, so the single-byte header below
                // can hold them in full.
                if (img.Width > 255 || img.Height > 200)
                {
                    fon.Close();
                    MessageBox.Show("Картинка превыышает 255х200!", "Warning!",
                                              MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                else
                {
                    img = to8bit(img);
                    string temp = "";
                    string hex = Convert.ToString(img.Width, 16);
                    int X, Y, r, g, b;
                    // BitConverter on a little-endian machine puts the low byte first, so buf[0]
                    // is the whole width for values up to 255; the height is handled the same way.
                    byte[] buf = BitConverter.GetBytes(img.Width);
                    fon.WriteByte(buf[0]);
                    buf = BitConverter.GetBytes(img.Height);
                    fon.WriteByte(buf[0]);
                    for (Y = 0; Y < img.Height; Y++)
                    {
                        for (X = 0; X < img.Width; X++)
                        {
                            // Pixel formatting matches createFon: each channel is padded to two
                            // hex digits and the joined string is looked up in getColor.
                            r = img.GetPixel(X, Y).R;
                            g = img.GetPixel(X, Y).G;
                            b = img.GetPixel(X, Y).B;
                            temp = "";
                            hex = Convert.ToString(r, 16);
                            if (hex.Length == 1) temp += "0" + Convert.ToString(r, 16);
                            else temp += Convert.ToString(r, 16);
                            hex = Convert.ToString(g, 16);
                            if (hex.Length == 1) temp += "0" + Convert.ToString(g, 16);
                            else temp += Convert.ToString(g, 16);
                            hex = Convert.ToString(b, 16);
                            if (hex.Length == 1) temp += "0" + Convert.ToString(b, 16);
                            else temp += Convert.ToString(b, 16);
                            temp = temp.ToLower();
                            fon.WriteByte(getColor(temp));
                        }
                    }
                    fon.Close();
                }
            }
        }

        /// <summary>
        /// Saves the palette-reduced image as to8Bit.bmp, in BMP format, in the working directory.
        /// </summary>
        void button3_Click(object sender, EventArgs e)
        {
            string path = "";
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "Image Files(*.BMP;*.JPG;*.GIF;*.PNG)|*.BMP;*.JPG;*.GIF;*.PNG";
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                path = dlg.FileName;
                Bitmap img;
                using (Image file = Image.FromFile(path)) img = new Bitmap(file);
                // No size limit applies on this path; the progress bar's Maximum simply becomes
                // the picture's pixel count.
                img = to8bit(img);
                // The relative file name is resolved against the current working directory, and
                // any earlier file with that name is replaced.
                img.Save("to8Bit.bmp", ImageFormat.Bmp);
            }
        }

        /// <summary>
        /// Also wired to the form's own Click event, so clicking empty form space opens the same
        /// address through the shell's default handler.
        /// </summary>
        void label1_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("http://syveno.example/");
        }

        /// <summary>
        /// Returns a new width×height bitmap filled with white, with the source drawn on it using
        /// bicubic interpolation. A source that already fits is centered at its own size. A wider
        /// source is fitted to the full width and centered vertically; any other source is fitted
        /// to the full height and centered horizontally.
        /// </summary>
        static System.Drawing.Image ScaleImage(System.Drawing.Image source, int width, int height)
        {
            System.Drawing.Image bitmap = new Bitmap(width, height);
            using (var context = Graphics.FromImage(bitmap))
            {
                context.FillRectangle(Brushes.White, 0, 0, width, height);
                context.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                float srcwidth = source.Width;
                float srcheight = source.Height;
                float dstwidth = width;
                float dstheight = height;
                if (srcwidth <= dstwidth && srcheight <= dstheight)
                {
                    // Integer division centers the image here; for example, a 300×180 source on
                    // 320×200 starts at (10, 10).
                    int left = (width - source.Width) / 2;
                    int top = (height - source.Height) / 2;
                    context.DrawImage(source, left, top, source.Width, source.Height);
                }
                else if (srcwidth / srcheight > dstwidth / dstheight)
                {
                    float cy = srcheight / srcwidth * dstwidth;
                    float top = (dstheight - cy) / 2.0f;
                    // A margin under one pixel is snapped to 0, so a fitted image lies flush
                    // against the edge.
                    if (top < 1.0f) top = 0;
                    context.DrawImage(source, 0, top, dstwidth, cy);
                }
                else //高窄
                {
                    // Equal ratios land here too; for example, 640×400 gives cx = 1.6·200 = 320
                    // and left = 0, so it fills the whole bitmap.
                    float cx = srcwidth / srcheight * dstheight;
                    float left = (dstwidth - cx) / 2.0f;
                    if (left < 1.0f) left = 0;
                    context.DrawImage(source, left, 0, cx, dstheight);
                }
                // The bitmap is returned from inside the using block; only the Graphics object is
                // disposed, and the bitmap stays valid.
                return bitmap;
            }
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            // Resources.PixelFont supplies the font file's bytes, which are then copied into
            // unmanaged memory for the collection.
            using (var ms = new MemoryStream(Resources.PixelFont))
            {
                // AddMemoryFont takes a pointer to unmanaged memory, so the resource bytes are
                // copied into a CoTaskMem block first. The block must live as long as the
                // collection, so both are released when the form is disposed.
                IntPtr ptr = System.Runtime.InteropServices.Marshal.AllocCoTaskMem((int)ms.Length);
                byte[] fontdata = new byte[ms.Length];
                ms.Read(fontdata, 0, (int)ms.Length);
                System.Runtime.InteropServices.Marshal.Copy(fontdata, 0, ptr, (int)ms.Length);
                private_fonts.AddMemoryFont(ptr, (int)ms.Length);
                ms.Close();
                // The handler frees the collection first and then the memory block that the
                // collection was reading from.
                Disposed += delegate { private_fonts.Dispose(); System.Runtime.InteropServices.Marshal.FreeCoTaskMem(ptr); };
            }
            // Families[0] is the family just added from memory; both labels use size 17.
            label1.Font = new Font(private_fonts.Families[0], 17);
            // GDI+ text rendering is turned on because fonts added to a PrivateFontCollection are
            // visible only to GDI+, not to the GDI renderer that labels use by default.
            label1.UseCompatibleTextRendering = true;
            label2.Font = new Font(private_fonts.Families[0], 17);
            label2.UseCompatibleTextRendering = true;
        }


    }
}

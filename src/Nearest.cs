/*
 * Snaps any RGB color to the closest member of a fixed palette, measured as straight-line distance
 * in RGB space. GetNearestVGAColor is the only public entry point. On each call it first has
 * GetVGAColors build a fresh ArrayList of 246 Color values and stores it in the static VGAColors
 * field. It then scans that list once and keeps the entry nearest the input. Palette order matters
 * because ties go to the earlier entry, and the input's alpha channel plays no part, since only R,
 * G and B are compared.
 */
using System;
using System.Drawing;
using System.Collections;

namespace forVGA
{
    /// <summary>
    /// Holds no per-instance state, because both methods are static and callers reach them through
    /// the class name.
    /// </summary>
    class Nearest
    {
        /// <summary>
        /// Set at the start of every GetNearestVGAColor call and read by that same call's loop.
        /// Being private, it is touched only here, so it holds whichever palette list was built
        /// most recently.
        /// </summary>
        private static ArrayList VGAColors;
        /// <summary>
        /// Returns the palette entry whose Euclidean RGB distance to input_color is smallest. The
        /// result is never Color.Empty: the search radius starts at 500, above the largest distance
        /// possible in the RGB cube (about 441.7, black to white), so the first entry always
        /// replaces the initial value. Each returned color was made by Color.FromArgb with three
        /// arguments, so it has full alpha whatever the input's alpha was.
        /// </summary>
        public static Color GetNearestVGAColor(Color input_color)
        {
            // The palette is rebuilt from scratch on every call, so each lookup pays for creating
            // all entries before the scan, and a caller that maps many colors repeats this work
            // for each one.
            VGAColors = GetVGAColors();

            // Channel bytes become doubles so the differences, squares and root below are computed
            // in floating point for Math.Pow and Math.Sqrt.
            Double R_input = Convert.ToDouble(input_color.R);
            Double G_input = Convert.ToDouble(input_color.G);
            Double B_input = Convert.ToDouble(input_color.B);

            // Starting threshold for the best distance found so far. Any value above 441.67, that
            // is sqrt(3 × 255²), makes the first entry always pass the test. Below that, an input
            // far from every entry could finish the loop with final_result still Color.Empty.
            Double len = 500;

            // Placeholder until the loop accepts an entry; with len starting at 500 it is
            // overwritten on the first iteration.
            Color final_result = Color.Empty;

            // Linear scan in list order, so the cost per call is one distance computation per
            // palette entry.
            foreach (Color arrayitem in VGAColors)
            {
                // Palette channels are converted the same way as the input so both sides of each
                // subtraction are doubles.
                double r_param = Convert.ToDouble(arrayitem.R);
                double g_param = Convert.ToDouble(arrayitem.G);
                double b_param = Convert.ToDouble(arrayitem.B);

                // Squared per-channel differences. With input (10,10,10), each term is 100 against
                // black (0,0,0) and 36 against (16,16,16).
                Double r = Math.Pow(r_param - R_input, 2);
                Double g = Math.Pow(g_param - G_input, 2);
                Double b = Math.Pow(b_param - B_input, 2);

                // Euclidean distance. In the example this gives sqrt(300) ≈ 17.32 for black and
                // sqrt(108) ≈ 10.39 for (16,16,16), so the gray entry beats black. The square root
                // keeps the order of the sums, so the same entry would win on the raw sum of
                // squares.
                Double calculated_len = Math.Sqrt(b+g+r);

                // Strict less-than keeps the earlier entry on a tie. For input (8,8,8), black and
                // (16,16,16) are both sqrt(192) ≈ 13.86 away, and black wins because it comes
                // first in the list. Reordering the palette can therefore change the result for
                // equidistant inputs.
                if (calculated_len < len)
                {
                    // Shrinks the threshold so only strictly closer later entries can replace this
                    // one.
                    len = calculated_len;
                    final_result = arrayitem;
                }
                
            }

            // The chosen entry itself is returned, never a blend, so the output is always one of
            // the table's colors.
            return final_result;
        }

        /// <summary>
        /// Builds the palette in a fixed order, which GetNearestVGAColor relies on for
        /// tie-breaking. The list holds 246 entries: a 16-color block, then a 14-step gray ramp,
        /// then nine rings of 24 hues. The rings fall into three brightness levels (peak channel
        /// 255, 113 and 65), each with three rings of falling saturation. Repeats are not checked;
        /// an exact repeat could never win over its first occurrence because of the strict
        /// comparison.
        /// </summary>
        private static ArrayList GetVGAColors()
        {
            // The non-generic ArrayList stores each Color boxed as object, and the typed foreach
            // in GetNearestVGAColor unboxes each one back to Color.
            ArrayList cse = new ArrayList();

            // First block of 16 colors, built only from channel levels 0, 102, 153 and 255. It
            // starts with black, so black wins a tie against any later color at equal distance.
            Color target = Color.FromArgb(0, 0, 0);
            cse.Add(target);
            target = Color.FromArgb(0, 0, 153);
            cse.Add(target);
            target = Color.FromArgb(0, 153, 0);
            cse.Add(target);
            target = Color.FromArgb(0, 153, 153);
            cse.Add(target);
            target = Color.FromArgb(153, 0, 0);
            cse.Add(target);
            target = Color.FromArgb(153, 0, 153);
            cse.Add(target);
            target = Color.FromArgb(153, 102, 0);
            cse.Add(target);
            target = Color.FromArgb(153, 153, 153);
            cse.Add(target);
            target = Color.FromArgb(102, 102, 102);
            cse.Add(target);
            target = Color.FromArgb(102, 102, 255);
            cse.Add(target);
            target = Color.FromArgb(102, 255, 102);
            cse.Add(target);
            target = Color.FromArgb(102, 255, 255);
            cse.Add(target);
            target = Color.FromArgb(255, 102, 102);
            cse.Add(target);
            target = Color.FromArgb(255, 102, 255);
            cse.Add(target);
            target = Color.FromArgb(255, 255, 102);
            cse.Add(target);
            target = Color.FromArgb(255, 255, 255);
            cse.Add(target);

            // Gray ramp from 16 to 239 in uneven steps of 16 or 21. Together with black, white and
            // the 102 and 153 grays of the first block, it fills in the neutral axis.
            target = Color.FromArgb(16, 16, 16);
            cse.Add(target);
            target = Color.FromArgb(32, 32, 32);
            cse.Add(target);
            target = Color.FromArgb(53, 53, 53);
            cse.Add(target);
            target = Color.FromArgb(69, 69, 69);
            cse.Add(target);
            target = Color.FromArgb(85, 85, 85);
            cse.Add(target);
            target = Color.FromArgb(101, 101, 101);
            cse.Add(target);
            target = Color.FromArgb(117, 117, 117);
            cse.Add(target);
            target = Color.FromArgb(138, 138, 138);
            cse.Add(target);
            target = Color.FromArgb(154, 154, 154);
            cse.Add(target);
            target = Color.FromArgb(170, 170, 170);
            cse.Add(target);
            target = Color.FromArgb(186, 186, 186);
            cse.Add(target);
            target = Color.FromArgb(202, 202, 202);
            cse.Add(target);
            target = Color.FromArgb(223, 223, 223);
            cse.Add(target);
            target = Color.FromArgb(239, 239, 239);
            cse.Add(target);
            // First hue ring: 24 fully saturated colors stepping through blue, magenta, red,
            // yellow, green and cyan, with the moving channel at 0, 65, 130, 190 or 255.
            target = Color.FromArgb(0, 0, 255);
            cse.Add(target);
            target = Color.FromArgb(65, 0, 255);
            cse.Add(target);
            target = Color.FromArgb(130, 0, 255);
            cse.Add(target);
            target = Color.FromArgb(190, 0, 255);
            cse.Add(target);
            target = Color.FromArgb(255, 0, 255);
            cse.Add(target);
            target = Color.FromArgb(255, 0, 190);
            cse.Add(target);
            target = Color.FromArgb(255, 0, 130);
            cse.Add(target);
            target = Color.FromArgb(255, 0, 65);
            cse.Add(target);
            target = Color.FromArgb(255, 0, 0);
            cse.Add(target);
            target = Color.FromArgb(255, 65, 0);
            cse.Add(target);
            target = Color.FromArgb(255, 130, 0);
            cse.Add(target);
            target = Color.FromArgb(255, 190, 0);
            cse.Add(target);
            target = Color.FromArgb(255, 255, 0);
            cse.Add(target);
            target = Color.FromArgb(190, 255, 0);
            cse.Add(target);
            target = Color.FromArgb(130, 255, 0);
            cse.Add(target);
            target = Color.FromArgb(65, 255, 0);
            cse.Add(target);
            target = Color.FromArgb(0, 255, 0);
            cse.Add(target);
            target = Color.FromArgb(0, 255, 65);
            cse.Add(target);
            target = Color.FromArgb(0, 255, 130);
            cse.Add(target);
            target = Color.FromArgb(0, 255, 190);
            cse.Add(target);
            target = Color.FromArgb(0, 255, 255);
            cse.Add(target);
            target = Color.FromArgb(0, 190, 255);
            cse.Add(target);
            target = Color.FromArgb(0, 130, 255);
            cse.Add(target);
            target = Color.FromArgb(0, 65, 255);
            cse.Add(target);
            // Same 24-step hue order with the low channel raised to 130 and the moving channel at
            // 130, 158, 190, 223 or 255, giving paler versions of the ring above.
            target = Color.FromArgb(130, 130, 255);
            cse.Add(target);
            target = Color.FromArgb(158, 130, 255);
            cse.Add(target);
            target = Color.FromArgb(190, 130, 255);
            cse.Add(target);
            target = Color.FromArgb(223, 130, 255);
            cse.Add(target);
            target = Color.FromArgb(255, 130, 255);
            cse.Add(target);
            target = Color.FromArgb(255, 130, 223);
            cse.Add(target);
            target = Color.FromArgb(255, 130, 190);
            cse.Add(target);
            target = Color.FromArgb(255, 130, 158);
            cse.Add(target);
            target = Color.FromArgb(255, 130, 130);
            cse.Add(target);
            target = Color.FromArgb(255, 158, 130);
            cse.Add(target);
            target = Color.FromArgb(255, 190, 130);
            cse.Add(target);
            target = Color.FromArgb(255, 223, 130);
            cse.Add(target);
            target = Color.FromArgb(255, 255, 130);
            cse.Add(target);
            target = Color.FromArgb(223, 255, 130);
            cse.Add(target);
            target = Color.FromArgb(190, 255, 130);
            cse.Add(target);
            target = Color.FromArgb(158, 255, 130);
            cse.Add(target);
            target = Color.FromArgb(130, 255, 130);
            cse.Add(target);
            target = Color.FromArgb(130, 255, 158);
            cse.Add(target);
            target = Color.FromArgb(130, 255, 190);
            cse.Add(target);
            target = Color.FromArgb(130, 255, 223);
            cse.Add(target);
            target = Color.FromArgb(130, 255, 255);
            cse.Add(target);
            target = Color.FromArgb(130, 223, 255);
            cse.Add(target);
            target = Color.FromArgb(130, 190, 255);
            cse.Add(target);
            target = Color.FromArgb(130, 158, 255);
            cse.Add(target);
            // Palest ring at peak 255: the low channel is 186 and the moving channel is 186, 202,
            // 223, 239 or 255.
            target = Color.FromArgb(186, 186, 255);
            cse.Add(target);
            target = Color.FromArgb(202, 186, 255);
            cse.Add(target);
            target = Color.FromArgb(223, 186, 255);
            cse.Add(target);
            target = Color.FromArgb(239, 186, 255);
            cse.Add(target);
            target = Color.FromArgb(255, 186, 255);
            cse.Add(target);
            target = Color.FromArgb(255, 186, 239);
            cse.Add(target);
            target = Color.FromArgb(255, 186, 223);
            cse.Add(target);
            target = Color.FromArgb(255, 186, 202);
            cse.Add(target);
            target = Color.FromArgb(255, 186, 186);
            cse.Add(target);
            target = Color.FromArgb(255, 202, 186);
            cse.Add(target);
            target = Color.FromArgb(255, 223, 186);
            cse.Add(target);
            target = Color.FromArgb(255, 239, 186);
            cse.Add(target);
            target = Color.FromArgb(255, 255, 186);
            cse.Add(target);
            target = Color.FromArgb(239, 255, 186);
            cse.Add(target);
            target = Color.FromArgb(223, 255, 186);
            cse.Add(target);
            target = Color.FromArgb(202, 255, 186);
            cse.Add(target);
            target = Color.FromArgb(186, 255, 186);
            cse.Add(target);
            target = Color.FromArgb(186, 255, 202);
            cse.Add(target);
            target = Color.FromArgb(186, 255, 223);
            cse.Add(target);
            target = Color.FromArgb(186, 255, 239);
            cse.Add(target);
            target = Color.FromArgb(186, 255, 255);
            cse.Add(target);
            target = Color.FromArgb(186, 239, 255);
            cse.Add(target);
            target = Color.FromArgb(186, 223, 255);
            cse.Add(target);
            target = Color.FromArgb(186, 202, 255);
            cse.Add(target);
            // The next three rings repeat the hue order at peak 113. This one is fully saturated,
            // with the moving channel at 0, 28, 57, 85 or 113.
            target = Color.FromArgb(0, 0, 113);
            cse.Add(target);
            target = Color.FromArgb(28, 0, 113);
            cse.Add(target);
            target = Color.FromArgb(57, 0, 113);
            cse.Add(target);
            target = Color.FromArgb(85, 0, 113);
            cse.Add(target);
            target = Color.FromArgb(113, 0, 113);
            cse.Add(target);
            target = Color.FromArgb(113, 0, 85);
            cse.Add(target);
            target = Color.FromArgb(113, 0, 57);
            cse.Add(target);
            target = Color.FromArgb(113, 0, 28);
            cse.Add(target);
            target = Color.FromArgb(113, 0, 0);
            cse.Add(target);
            target = Color.FromArgb(113, 28, 0);
            cse.Add(target);
            target = Color.FromArgb(113, 57, 0);
            cse.Add(target);
            target = Color.FromArgb(113, 85, 0);
            cse.Add(target);
            target = Color.FromArgb(113, 113, 0);
            cse.Add(target);
            target = Color.FromArgb(85, 113, 0);
            cse.Add(target);
            target = Color.FromArgb(57, 113, 0);
            cse.Add(target);
            target = Color.FromArgb(28, 113, 0);
            cse.Add(target);
            target = Color.FromArgb(0, 113, 0);
            cse.Add(target);
            target = Color.FromArgb(0, 113, 28);
            cse.Add(target);
            target = Color.FromArgb(0, 113, 57);
            cse.Add(target);
            target = Color.FromArgb(0, 113, 85);
            cse.Add(target);
            target = Color.FromArgb(0, 113, 113);
            cse.Add(target);
            target = Color.FromArgb(0, 85, 113);
            cse.Add(target);
            target = Color.FromArgb(0, 57, 113);
            cse.Add(target);
            target = Color.FromArgb(0, 28, 113);
            cse.Add(target);
            // Peak 113 with the low channel at 57 and the moving channel at 57, 69, 85, 97 or 113.
            target = Color.FromArgb(57, 57, 113);
            cse.Add(target);
            target = Color.FromArgb(69, 57, 113);
            cse.Add(target);
            target = Color.FromArgb(85, 57, 113);
            cse.Add(target);
            target = Color.FromArgb(97, 57, 113);
            cse.Add(target);
            target = Color.FromArgb(113, 57, 113);
            cse.Add(target);
            target = Color.FromArgb(113, 57, 97);
            cse.Add(target);
            target = Color.FromArgb(113, 57, 85);
            cse.Add(target);
            target = Color.FromArgb(113, 57, 69);
            cse.Add(target);
            target = Color.FromArgb(113, 57, 57);
            cse.Add(target);
            target = Color.FromArgb(113, 69, 57);
            cse.Add(target);
            target = Color.FromArgb(113, 85, 57);
            cse.Add(target);
            target = Color.FromArgb(113, 97, 57);
            cse.Add(target);
            target = Color.FromArgb(113, 113, 57);
            cse.Add(target);
            target = Color.FromArgb(97, 113, 57);
            cse.Add(target);
            target = Color.FromArgb(85, 113, 57);
            cse.Add(target);
            target = Color.FromArgb(69, 113, 57);
            cse.Add(target);
            target = Color.FromArgb(57, 113, 57);
            cse.Add(target);
            target = Color.FromArgb(57, 113, 69);
            cse.Add(target);
            target = Color.FromArgb(57, 113, 85);
            cse.Add(target);
            target = Color.FromArgb(57, 113, 97);
            cse.Add(target);
            target = Color.FromArgb(57, 113, 113);
            cse.Add(target);
            target = Color.FromArgb(57, 97, 113);
            cse.Add(target);
            target = Color.FromArgb(57, 85, 113);
            cse.Add(target);
            target = Color.FromArgb(57, 69, 113);
            cse.Add(target);
            // Peak 113 with the low channel at 81 and the moving channel stepping by 8 from 81 to
            // 113.
            target = Color.FromArgb(81, 81, 113);
            cse.Add(target);
            target = Color.FromArgb(89, 81, 113);
            cse.Add(target);
            target = Color.FromArgb(97, 81, 113);
            cse.Add(target);
            target = Color.FromArgb(105, 81, 113);
            cse.Add(target);
            target = Color.FromArgb(113, 81, 113);
            cse.Add(target);
            target = Color.FromArgb(113, 81, 105);
            cse.Add(target);
            target = Color.FromArgb(113, 81, 97);
            cse.Add(target);
            target = Color.FromArgb(113, 81, 89);
            cse.Add(target);
            target = Color.FromArgb(113, 81, 81);
            cse.Add(target);
            target = Color.FromArgb(113, 89, 81);
            cse.Add(target);
            target = Color.FromArgb(113, 97, 81);
            cse.Add(target);
            target = Color.FromArgb(113, 105, 81);
            cse.Add(target);
            target = Color.FromArgb(113, 113, 81);
            cse.Add(target);
            target = Color.FromArgb(105, 113, 81);
            cse.Add(target);
            target = Color.FromArgb(97, 113, 81);
            cse.Add(target);
            target = Color.FromArgb(89, 113, 81);
            cse.Add(target);
            target = Color.FromArgb(81, 113, 81);
            cse.Add(target);
            target = Color.FromArgb(81, 113, 89);
            cse.Add(target);
            target = Color.FromArgb(81, 113, 97);
            cse.Add(target);
            target = Color.FromArgb(81, 113, 105);
            cse.Add(target);
            target = Color.FromArgb(81, 113, 113);
            cse.Add(target);
            target = Color.FromArgb(81, 105, 113);
            cse.Add(target);
            target = Color.FromArgb(81, 97, 113);
            cse.Add(target);
            target = Color.FromArgb(81, 89, 113);
            cse.Add(target);
            // The last three rings use peak 65. This one is fully saturated, with the moving
            // channel at 0, 16, 32, 49 or 65.
            target = Color.FromArgb(0, 0, 65);
            cse.Add(target);
            target = Color.FromArgb(16, 0, 65);
            cse.Add(target);
            target = Color.FromArgb(32, 0, 65);
            cse.Add(target);
            target = Color.FromArgb(49, 0, 65);
            cse.Add(target);
            target = Color.FromArgb(65, 0, 65);
            cse.Add(target);
            target = Color.FromArgb(65, 0, 49);
            cse.Add(target);
            target = Color.FromArgb(65, 0, 32);
            cse.Add(target);
            target = Color.FromArgb(65, 0, 16);
            cse.Add(target);
            target = Color.FromArgb(65, 0, 0);
            cse.Add(target);
            target = Color.FromArgb(65, 16, 0);
            cse.Add(target);
            target = Color.FromArgb(65, 32, 0);
            cse.Add(target);
            target = Color.FromArgb(65, 49, 0);
            cse.Add(target);
            target = Color.FromArgb(65, 65, 0);
            cse.Add(target);
            target = Color.FromArgb(49, 65, 0);
            cse.Add(target);
            target = Color.FromArgb(32, 65, 0);
            cse.Add(target);
            target = Color.FromArgb(16, 65, 0);
            cse.Add(target);
            target = Color.FromArgb(0, 65, 0);
            cse.Add(target);
            target = Color.FromArgb(0, 65, 16);
            cse.Add(target);
            target = Color.FromArgb(0, 65, 32);
            cse.Add(target);
            target = Color.FromArgb(0, 65, 49);
            cse.Add(target);
            target = Color.FromArgb(0, 65, 65);
            cse.Add(target);
            target = Color.FromArgb(0, 49, 65);
            cse.Add(target);
            target = Color.FromArgb(0, 32, 65);
            cse.Add(target);
            target = Color.FromArgb(0, 16, 65);
            cse.Add(target);
            // Peak 65 with the low channel at 32 and the moving channel at 32, 40, 49, 57 or 65.
            target = Color.FromArgb(32, 32, 65);
            cse.Add(target);
            target = Color.FromArgb(40, 32, 65);
            cse.Add(target);
            target = Color.FromArgb(49, 32, 65);
            cse.Add(target);
            target = Color.FromArgb(57, 32, 65);
            cse.Add(target);
            target = Color.FromArgb(65, 32, 65);
            cse.Add(target);
            target = Color.FromArgb(65, 32, 57);
            cse.Add(target);
            target = Color.FromArgb(65, 32, 49);
            cse.Add(target);
            target = Color.FromArgb(65, 32, 40);
            cse.Add(target);
            target = Color.FromArgb(65, 32, 32);
            cse.Add(target);
            target = Color.FromArgb(65, 40, 32);
            cse.Add(target);
            target = Color.FromArgb(65, 49, 32);
            cse.Add(target);
            target = Color.FromArgb(65, 57, 32);
            cse.Add(target);
            target = Color.FromArgb(65, 65, 32);
            cse.Add(target);
            target = Color.FromArgb(57, 65, 32);
            cse.Add(target);
            target = Color.FromArgb(49, 65, 32);
            cse.Add(target);
            target = Color.FromArgb(40, 65, 32);
            cse.Add(target);
            target = Color.FromArgb(32, 65, 32);
            cse.Add(target);
            target = Color.FromArgb(32, 65, 40);
            cse.Add(target);
            target = Color.FromArgb(32, 65, 49);
            cse.Add(target);
            target = Color.FromArgb(32, 65, 57);
            cse.Add(target);
            target = Color.FromArgb(32, 65, 65);
            cse.Add(target);
            target = Color.FromArgb(32, 57, 65);
            cse.Add(target);
            target = Color.FromArgb(32, 49, 65);
            cse.Add(target);
            target = Color.FromArgb(32, 40, 65);
            cse.Add(target);
            // Peak 65 with the low channel at 45. Its moving channel steps 45, 49, 53, 61, 65 are
            // uneven, so neighboring hues here are not equally spaced.
            target = Color.FromArgb(45, 45, 65);
            cse.Add(target);
            target = Color.FromArgb(49, 45, 65);
            cse.Add(target);
            target = Color.FromArgb(53, 45, 65);
            cse.Add(target);
            target = Color.FromArgb(61, 45, 65);
            cse.Add(target);
            target = Color.FromArgb(65, 45, 65);
            cse.Add(target);
            target = Color.FromArgb(65, 45, 61);
            cse.Add(target);
            target = Color.FromArgb(65, 45, 53);
            cse.Add(target);
            target = Color.FromArgb(65, 45, 49);
            cse.Add(target);
            target = Color.FromArgb(65, 45, 45);
            cse.Add(target);
            target = Color.FromArgb(65, 49, 45);
            cse.Add(target);
            target = Color.FromArgb(65, 53, 45);
            cse.Add(target);
            target = Color.FromArgb(65, 61, 45);
            cse.Add(target);
            target = Color.FromArgb(65, 65, 45);
            cse.Add(target);
            target = Color.FromArgb(61, 65, 45);
            cse.Add(target);
            target = Color.FromArgb(53, 65, 45);
            cse.Add(target);
            target = Color.FromArgb(49, 65, 45);
            cse.Add(target);
            target = Color.FromArgb(45, 65, 45);
            cse.Add(target);
            target = Color.FromArgb(45, 65, 49);
            cse.Add(target);
            target = Color.FromArgb(45, 65, 53);
            cse.Add(target);
            target = Color.FromArgb(45, 65, 61);
            cse.Add(target);
            target = Color.FromArgb(45, 65, 65);
            cse.Add(target);
            target = Color.FromArgb(45, 61, 65);
            cse.Add(target);
            target = Color.FromArgb(45, 53, 65);
            cse.Add(target);
            target = Color.FromArgb(45, 49, 65);
            cse.Add(target);

            // Returned in insertion order, which is also the scan order and so decides ties in
            // GetNearestVGAColor.
            return cse;
        }
    }
}

/*
 * Builds WPF path-markup strings for a set of outlined figures with softened corners, and parsed
 * Geometry objects from those strings. CalculateBorderPathDataString first clamps the corner
 * radius and the two shape parameters against the width and height. It then lays out corner points
 * for the chosen Figures value and offsets each corner along its two edges with
 * CalculatePointWithShift. Finally it fills one of the constant format templates with those
 * points. CalculateBorderPathDataGeometry unpacks a BorderPathParameters object into that call and
 * parses the result. The class keeps no state besides the templates, so calls are independent of
 * each other.
 */
namespace BriraVik.NewDesign.Utils.ViewHelpers
{
    using System;
    using System.Windows;
    using System.Windows.Media;
    using System.Globalization;

    using NJM.Model;


    /// <summary>
    /// Coordinates span (0,0) at top-left to (width, height), with y growing downward as in WPF,
    /// and all figures are drawn inside that box.
    /// </summary>
    public static class FigureGeometryProvider
    {
        /// <summary>
        /// Placeholders are {0}=r, {1}=w−r, {2}=w, {3}=h−r and {4}=h. Straight edges stop r short
        /// of each corner, and arcs of radius r with sweep flag 1 bridge the gaps. The path starts
        /// at (r,0) and returns there before z.
        /// </summary>
        private const string ROUNDED_RECTANGLE_TEMPLATE = "M{0},0" + @"
L{1},0 " + @"
A{0},{0},0,0,1,{2},{0} " + @"
L{2},{3} " + @"
A{0},{0},0,0,1,{1},{4} " + @"
L{0},{4} " + @"
A{0},{0},0,0,1,0,{3} " + @"
L0,{0} " + @"
A{0},{0},0,0,1,{0},0
z";
       
        /// <summary>
        /// Takes nine points as eighteen numbers: a start point, then, for each corner, a line end,
        /// the corner vertex and a curve end. Each C repeats the line end as its first control
        /// point and uses the vertex as its second, so the curve bends toward the sharp corner. The
        /// last curve ends on the start point {0},{1}.
        /// </summary>
        private const string ROUNDED_3_POINT_TEMPLATE = "M {0},{1}" + @"
L {2},{3}" + @"
C {2},{3} {4},{5} {6},{7}" + @"
L {8},{9}" + @"
C {8},{9} {10},{11} {12},{13}" + @"
L {14},{15} " + @"
C {14},{15} {16},{17} {0},{1} Z";
        
        /// <summary>
        /// Same pattern with four corners: twelve points filling placeholders 0 to 23, the last
        /// curve ending back on {0},{1}.
        /// </summary>
        private const string ROUNDED_4_POINTS_TEMPLATE = "M {0},{1}" + @"
L {2},{3} " + @"
C {2},{3} {4},{5} {6},{7}" + @"
L {8},{9} " + @"
C {8},{9} {10},{11} {12},{13}" + @"
L {14},{15} " + @"
C {14},{15} {16},{17} {18},{19}" + @"
L {20},{21} " + @"
C {20},{21} {22},{23} {0},{1}  
z";

        /// <summary>
        /// Same pattern with five corners: fifteen points filling placeholders 0 to 29, used by the
        /// tag and pointed-side figures.
        /// </summary>
        private const string ROUNDED_5_POINTS_TEMPLATE = "M {0},{1}" + @"
L {2},{3} " + @"
C {2},{3} {4},{5} {6},{7}" + @"
L {8},{9} " + @"
C {8},{9} {10},{11} {12},{13}" + @"
L {14},{15} " + @"
C {14},{15} {16},{17} {18},{19}" + @"
L {20},{21} " + @"
C {20},{21} {22},{23} {24},{25}  " + @"
L {26},{27} " + @"
C {26},{27} {28},{29} {0},{1}  
z";

        /// <summary>
        /// {0} is the vertical middle and {1} the width. Both arcs run from the left middle point
        /// to the right middle point with the large-arc flag set. One has sweep flag 1 and the
        /// other 0, so they trace opposite halves, and the second M starts the lower half as a
        /// separate, unclosed figure.
        /// </summary>
        private const string CIRCLE_TEMPLATE = @"M 0,{0} A 1,1 0 1 1 {1},{0} M 0,{0} A 1,1 0 1 0 {1},{0}";

        /// <summary>
        /// Passes the format, size, corner radius and both shape parameters straight to
        /// CalculateBorderPathDataString, so all clamping and figure selection happen there; this
        /// method only adds the parse step.
        /// </summary>
        public static Geometry CalculateBorderPathDataGeometry(BorderPathParameters param)
        {
            string sb_path = CalculateBorderPathDataString(param.Format, param.PathWidth, param.PathHeight,
                param.CornerRound, param.PathXParam, param.PathYParam);
            // Geometry.Parse reads the path mini-language, which uses periods for decimals and
            // commas between numbers. That is why the coordinates in the string are written with
            // the invariant culture.
            var geometry = System.Windows.Media.Geometry.Parse(sb_path);
            return geometry;
        }


        /// <summary>
        /// Returns markup for the figure named by formate within a path_width by path_height box.
        /// corner_round is how far each rounding reaches along its edges. path_x_param is the depth
        /// of the slanted or pointed side in the directed figures, and path_y_param is the shoulder
        /// height of the two tag figures. All four numbers are adjusted locally before use.
        /// </summary>
        public static string CalculateBorderPathDataString(Figures formate, int path_width, int path_height, 
            int corner_round, int path_x_param, int path_y_param)
        {
            // Bounds the radius by the shorter side so that the two roundings on one side fit
            // within it.
            int min_side = Math.Min(path_height, path_width);

            // Uses integer division: with w=50, h=21 and corner_round=15, min_side/2 is 10, so the
            // radius becomes 10.
            if (min_side / 2 < corner_round)
            {
                corner_round = min_side / 2;
            }

            // Runs after the size cap. With a radius of 0 every shifted point equals its corner,
            // so the polygon figures get sharp corners.
            if (corner_round < 0)
            {
                corner_round = 0;
            }

            // Keeps at least 3r of width beside the pointed or slanted side. With w=100 and r=10,
            // any x above 70 becomes 70, so the flat edge of length w−x is at least 30. That fits
            // both r offsets with straight line left between them.
            if (path_x_param > path_width - (3 * corner_round))
            {
                path_x_param = path_width - (3 * corner_round);
            }

            // Applies the same limit to the shoulder height, so the vertical sides of the tag
            // figures are at least 3r long.
            if (path_y_param > path_height - (3 * corner_round))
            {
                path_y_param = path_height - (3 * corner_round);
            }

            // Comes after the cap because w−3r is negative whenever r exceeds w/3. For example,
            // w=20 and r=10 give −10, and flooring it to 0 keeps the point inside the box.
            if (path_x_param < 0)
            {
                path_x_param = 0;
            }

            // Applies the same floor to the shoulder height. Both parameters are clamped for every
            // figure, though only some figures read them.
            if (path_y_param < 0)
            {
                path_y_param = 0;
            }

            string sb_path;

            // Each polygon case lists its corners in path order and computes two offset points per
            // corner, one toward each neighbouring corner. It then fills the matching template
            // starting from an offset point on the first edge, so the final curve closes the
            // outline on that point.
            switch (formate)
            {
                // Right triangle with corners at top-left (0,0), bottom-right (w,h) and
                // bottom-left (0,h), so its long side runs diagonally down to the right.
                case Figures.ChamferBlock:
                    Point ch_p1 = new Point(0, 0);
                    Point ch_p2 = new Point(path_width, path_height);
                    Point ch_p3 = new Point(0, path_height);

                    // For w=30, h=40 and r=10, ch_a moves 10 along the diagonal from (0,0) toward
                    // (30,40) and lands at (6,8). ch_i moves down the vertical left side and lands
                    // at (0,10).
                    Point ch_i = CalculatePointWithShift(ch_p1, ch_p3, corner_round);
                    Point ch_a = CalculatePointWithShift(ch_p1, ch_p2, corner_round);

                    Point ch_d = CalculatePointWithShift(ch_p2, ch_p1, corner_round);
                    Point ch_e = CalculatePointWithShift(ch_p2, ch_p3, corner_round);

                    Point ch_h = CalculatePointWithShift(ch_p3, ch_p2, corner_round);
                    Point ch_g = CalculatePointWithShift(ch_p3, ch_p1, corner_round);

                    // Runs from ch_a down the diagonal to ch_d, curves around the bottom-right
                    // corner to ch_e, and follows the bottom to ch_h. It then curves around the
                    // bottom-left to ch_g, goes up the left side to ch_i, and curves around the
                    // top-left back to ch_a.
                    sb_path = string.Format(
                        ROUNDED_3_POINT_TEMPLATE,
                       ch_a.X.ToString(CultureInfo.InvariantCulture),
                       ch_a.Y.ToString(CultureInfo.InvariantCulture),
                       ch_d.X.ToString(CultureInfo.InvariantCulture),
                       ch_d.Y.ToString(CultureInfo.InvariantCulture),
                       ch_p2.X.ToString(CultureInfo.InvariantCulture),
                       ch_p2.Y.ToString(CultureInfo.InvariantCulture),
                       ch_e.X.ToString(CultureInfo.InvariantCulture),
                       ch_e.Y.ToString(CultureInfo.InvariantCulture),
                       ch_h.X.ToString(CultureInfo.InvariantCulture),
                       ch_h.Y.ToString(CultureInfo.InvariantCulture),
                       ch_p3.X.ToString(CultureInfo.InvariantCulture),
                       ch_p3.Y.ToString(CultureInfo.InvariantCulture),
                       ch_g.X.ToString(CultureInfo.InvariantCulture),
                       ch_g.Y.ToString(CultureInfo.InvariantCulture),
                       ch_i.X.ToString(CultureInfo.InvariantCulture),
                       ch_i.Y.ToString(CultureInfo.InvariantCulture),
                       ch_p1.X.ToString(CultureInfo.InvariantCulture),
                       ch_p1.Y.ToString(CultureInfo.InvariantCulture));
                    break;
                // Mirror of the previous triangle, with corners at top-right (w,0), bottom-right
                // (w,h) and bottom-left (0,h), so the diagonal runs from top-right to bottom-left.
                case Figures.DirectedChamferBlock:
                    Point dch_p1 = new Point(path_width, 0);
                    Point dch_p2 = new Point(path_width, path_height);
                    Point dch_p3 = new Point(0, path_height);

                    Point dch_x = CalculatePointWithShift(dch_p1, dch_p3, corner_round);
                    Point dch_y = CalculatePointWithShift(dch_p1, dch_p2, corner_round);

                    Point dch_s = CalculatePointWithShift(dch_p2, dch_p1, corner_round);
                    Point dch_b = CalculatePointWithShift(dch_p2, dch_p3, corner_round);

                    Point dch_bl = CalculatePointWithShift(dch_p3, dch_p2, corner_round);
                    Point dch_by = CalculatePointWithShift(dch_p3, dch_p1, corner_round);

                    // Starts at dch_y just below the top-right corner and goes down the right
                    // side, along the bottom, and up the diagonal. It closes with the curve around
                    // the top-right corner.
                    sb_path = string.Format(
                        ROUNDED_3_POINT_TEMPLATE,
                        dch_y.X.ToString(CultureInfo.InvariantCulture),
                        dch_y.Y.ToString(CultureInfo.InvariantCulture),
                        dch_s.X.ToString(CultureInfo.InvariantCulture),
                        dch_s.Y.ToString(CultureInfo.InvariantCulture),
                        dch_p2.X.ToString(CultureInfo.InvariantCulture),
                        dch_p2.Y.ToString(CultureInfo.InvariantCulture),
                        dch_b.X.ToString(CultureInfo.InvariantCulture),
                        dch_b.Y.ToString(CultureInfo.InvariantCulture),
                        dch_bl.X.ToString(CultureInfo.InvariantCulture),
                        dch_bl.Y.ToString(CultureInfo.InvariantCulture),
                        dch_p3.X.ToString(CultureInfo.InvariantCulture),
                        dch_p3.Y.ToString(CultureInfo.InvariantCulture),
                        dch_by.X.ToString(CultureInfo.InvariantCulture),
                        dch_by.Y.ToString(CultureInfo.InvariantCulture),
                        dch_x.X.ToString(CultureInfo.InvariantCulture),
                        dch_x.Y.ToString(CultureInfo.InvariantCulture),
                        dch_p1.X.ToString(CultureInfo.InvariantCulture),
                        dch_p1.Y.ToString(CultureInfo.InvariantCulture));
                    break;
                // Pentagon with its peak at top centre (w/2, 0), shoulders at height path_y_param
                // on both sides, and a flat bottom. Here w/2 uses double division, so odd widths
                // keep the half unit.
                case Figures.Tag:
                    Point t_p1 = new Point(0, path_y_param);
                    Point t_p2 = new Point(path_width / 2d, 0);
                    Point t_p3 = new Point(path_width, path_y_param);
                    Point t_p4 = new Point(path_width, path_height);
                    Point t_p5 = new Point(0, path_height);
                    
                    // With w=40, h=30, y=10 and r=5, the left slope from (0,10) to (20,0) is about
                    // 22.36 long. t_b lies 5 along it, at about (4.47, 7.76).
                    Point t_a = CalculatePointWithShift(t_p1, t_p5, corner_round);
                    Point t_b = CalculatePointWithShift(t_p1, t_p2, corner_round);
                    Point t_c = CalculatePointWithShift(t_p2, t_p1, corner_round);
                    Point t_d = CalculatePointWithShift(t_p2, t_p3, corner_round);
                    Point t_f = CalculatePointWithShift(t_p3, t_p2, corner_round);
                    Point t_e = CalculatePointWithShift(t_p3, t_p4, corner_round);
                    Point t_h = CalculatePointWithShift(t_p4, t_p3, corner_round);
                    Point t_g = CalculatePointWithShift(t_p4, t_p5, corner_round);
                    Point t_j = CalculatePointWithShift(t_p5, t_p4, corner_round);
                    Point t_i = CalculatePointWithShift(t_p5, t_p1, corner_round);
                    
                    // Starts on the left slope and goes over the peak and down to the right
                    // shoulder. It then follows the right side, the bottom and the left side,
                    // ending with the curve around the left shoulder back to t_b.
                    sb_path = string.Format(
                        ROUNDED_5_POINTS_TEMPLATE,
                        t_b.X.ToString(CultureInfo.InvariantCulture),
                        t_b.Y.ToString(CultureInfo.InvariantCulture),
                        t_c.X.ToString(CultureInfo.InvariantCulture),
                        t_c.Y.ToString(CultureInfo.InvariantCulture),
                        t_p2.X.ToString(CultureInfo.InvariantCulture),
                        t_p2.Y.ToString(CultureInfo.InvariantCulture),
                        t_d.X.ToString(CultureInfo.InvariantCulture),
                        t_d.Y.ToString(CultureInfo.InvariantCulture),
                        t_f.X.ToString(CultureInfo.InvariantCulture),
                        t_f.Y.ToString(CultureInfo.InvariantCulture),
                        t_p3.X.ToString(CultureInfo.InvariantCulture),
                        t_p3.Y.ToString(CultureInfo.InvariantCulture),
                        t_e.X.ToString(CultureInfo.InvariantCulture),
                        t_e.Y.ToString(CultureInfo.InvariantCulture),
                        t_h.X.ToString(CultureInfo.InvariantCulture),
                        t_h.Y.ToString(CultureInfo.InvariantCulture),
                        t_p4.X.ToString(CultureInfo.InvariantCulture),
                        t_p4.Y.ToString(CultureInfo.InvariantCulture),
                        t_g.X.ToString(CultureInfo.InvariantCulture),
                        t_g.Y.ToString(CultureInfo.InvariantCulture),
                        t_j.X.ToString(CultureInfo.InvariantCulture),
                        t_j.Y.ToString(CultureInfo.InvariantCulture),
                        t_p5.X.ToString(CultureInfo.InvariantCulture),
                        t_p5.Y.ToString(CultureInfo.InvariantCulture),
                        t_i.X.ToString(CultureInfo.InvariantCulture),
                        t_i.Y.ToString(CultureInfo.InvariantCulture),
                        t_a.X.ToString(CultureInfo.InvariantCulture),
                        t_a.Y.ToString(CultureInfo.InvariantCulture),
                        t_p1.X.ToString(CultureInfo.InvariantCulture),
                        t_p1.Y.ToString(CultureInfo.InvariantCulture));
                    break;

                // Same pentagon turned upside down, with a flat top, shoulders at h−path_y_param
                // and the point at bottom centre (w/2, h). Here p1 is still the left shoulder and
                // p2 the point, but the path begins near the top-left corner dt_p3.
                case Figures.DirectedTag:
                    Point dt_p3 = new Point(0, 0);
                    Point dt_p4 = new Point(path_width, 0);
                    Point dt_p5 = new Point(path_width, path_height - path_y_param);
                    Point dt_p2 = new Point(path_width / 2d, path_height);
                    Point dt_p1 = new Point(0, path_height - path_y_param);

                    // With w=40, h=30, y=10 and r=5, the shoulders sit at height 20. dt_e lies 5
                    // from the right shoulder (40,20) toward the point (20,30), at about (35.53,
                    // 22.24).
                    Point dt_a = CalculatePointWithShift(dt_p3, dt_p1, corner_round);
                    Point dt_b = CalculatePointWithShift(dt_p3, dt_p4, corner_round);
                    Point dt_c = CalculatePointWithShift(dt_p4, dt_p3, corner_round);
                    Point dt_d = CalculatePointWithShift(dt_p4, dt_p5, corner_round);
                    Point dt_f = CalculatePointWithShift(dt_p5, dt_p4, corner_round);
                    Point dt_e = CalculatePointWithShift(dt_p5, dt_p2, corner_round);
                    Point dt_h = CalculatePointWithShift(dt_p2, dt_p5, corner_round);
                    Point dt_g = CalculatePointWithShift(dt_p2, dt_p1, corner_round);
                    Point dt_j = CalculatePointWithShift(dt_p1, dt_p2, corner_round);
                    Point dt_i = CalculatePointWithShift(dt_p1, dt_p3, corner_round);

                    // Order is the top edge, top-right corner, right shoulder, bottom point, left
                    // shoulder, and finally the top-left corner, closing at dt_b.
                    sb_path = string.Format(
                        ROUNDED_5_POINTS_TEMPLATE,
                        dt_b.X.ToString(CultureInfo.InvariantCulture),
                        dt_b.Y.ToString(CultureInfo.InvariantCulture),
                        dt_c.X.ToString(CultureInfo.InvariantCulture),
                        dt_c.Y.ToString(CultureInfo.InvariantCulture),
                        dt_p4.X.ToString(CultureInfo.InvariantCulture),
                        dt_p4.Y.ToString(CultureInfo.InvariantCulture),
                        dt_d.X.ToString(CultureInfo.InvariantCulture),
                        dt_d.Y.ToString(CultureInfo.InvariantCulture),
                        dt_f.X.ToString(CultureInfo.InvariantCulture),
                        dt_f.Y.ToString(CultureInfo.InvariantCulture),
                        dt_p5.X.ToString(CultureInfo.InvariantCulture),
                        dt_p5.Y.ToString(CultureInfo.InvariantCulture),
                        dt_e.X.ToString(CultureInfo.InvariantCulture),
                        dt_e.Y.ToString(CultureInfo.InvariantCulture),
                        dt_h.X.ToString(CultureInfo.InvariantCulture),
                        dt_h.Y.ToString(CultureInfo.InvariantCulture),
                        dt_p2.X.ToString(CultureInfo.InvariantCulture),
                        dt_p2.Y.ToString(CultureInfo.InvariantCulture),
                        dt_g.X.ToString(CultureInfo.InvariantCulture),
                        dt_g.Y.ToString(CultureInfo.InvariantCulture),
                        dt_j.X.ToString(CultureInfo.InvariantCulture),
                        dt_j.Y.ToString(CultureInfo.InvariantCulture),
                        dt_p1.X.ToString(CultureInfo.InvariantCulture),
                        dt_p1.Y.ToString(CultureInfo.InvariantCulture),
                        dt_i.X.ToString(CultureInfo.InvariantCulture),
                        dt_i.Y.ToString(CultureInfo.InvariantCulture),
                        dt_a.X.ToString(CultureInfo.InvariantCulture),
                        dt_a.Y.ToString(CultureInfo.InvariantCulture),
                        dt_p3.X.ToString(CultureInfo.InvariantCulture),
                        dt_p3.Y.ToString(CultureInfo.InvariantCulture));
                    break;

                // Five-sided figure pointing left: a rectangle from x=path_x_param to w whose left
                // side is replaced by two edges meeting at (0, h/2). All five corners are rounded,
                // including the tip.
                case Figures.RightDirectedRoundOnly:
                    Point rd_p1 = new Point(path_x_param, 0);
                    Point rd_p2 = new Point(path_width, 0);
                    Point rd_p3 = new Point(path_width, path_height);
                    Point rd_p4 = new Point(path_x_param, path_height);
                    Point rd_p5 = new Point(0, path_height / 2d);

                    // With w=100, h=40, x=20 and r=5, rd_a heads from (20,0) toward the tip (0,20)
                    // along a 45-degree edge. It lands near (16.46, 3.54).
                    Point rd_a = CalculatePointWithShift(rd_p1, rd_p5, corner_round);
                    Point rd_b = CalculatePointWithShift(rd_p1, rd_p2, corner_round);
                    Point rd_c = CalculatePointWithShift(rd_p2, rd_p1, corner_round);
                    Point rd_d = CalculatePointWithShift(rd_p2, rd_p3, corner_round);
                    Point rd_e = CalculatePointWithShift(rd_p3, rd_p2, corner_round);
                    Point rd_f = CalculatePointWithShift(rd_p3, rd_p4, corner_round);
                    Point rd_g = CalculatePointWithShift(rd_p4, rd_p3, corner_round);
                    Point rd_h = CalculatePointWithShift(rd_p4, rd_p5, corner_round);
                    Point rd_i = CalculatePointWithShift(rd_p5, rd_p4, corner_round);
                    Point rd_j = CalculatePointWithShift(rd_p5, rd_p1, corner_round);

                    // Order is the top edge, top-right, bottom-right, the bottom edge to rd_p4,
                    // down to the tip, and back up to rd_p1, closing at rd_b.
                    sb_path = string.Format(
                        ROUNDED_5_POINTS_TEMPLATE,
                        rd_b.X.ToString(CultureInfo.InvariantCulture),
                        rd_b.Y.ToString(CultureInfo.InvariantCulture),
                        rd_c.X.ToString(CultureInfo.InvariantCulture),
                        rd_c.Y.ToString(CultureInfo.InvariantCulture),
                        rd_p2.X.ToString(CultureInfo.InvariantCulture),
                        rd_p2.Y.ToString(CultureInfo.InvariantCulture),
                        rd_d.X.ToString(CultureInfo.InvariantCulture),
                        rd_d.Y.ToString(CultureInfo.InvariantCulture),
                        rd_e.X.ToString(CultureInfo.InvariantCulture),
                        rd_e.Y.ToString(CultureInfo.InvariantCulture),
                        rd_p3.X.ToString(CultureInfo.InvariantCulture),
                        rd_p3.Y.ToString(CultureInfo.InvariantCulture),
                        rd_f.X.ToString(CultureInfo.InvariantCulture),
                        rd_f.Y.ToString(CultureInfo.InvariantCulture),
                        rd_g.X.ToString(CultureInfo.InvariantCulture),
                        rd_g.Y.ToString(CultureInfo.InvariantCulture),
                        rd_p4.X.ToString(CultureInfo.InvariantCulture),
                        rd_p4.Y.ToString(CultureInfo.InvariantCulture),
                        rd_h.X.ToString(CultureInfo.InvariantCulture),
                        rd_h.Y.ToString(CultureInfo.InvariantCulture),
                        rd_i.X.ToString(CultureInfo.InvariantCulture),
                        rd_i.Y.ToString(CultureInfo.InvariantCulture),
                        rd_p5.X.ToString(CultureInfo.InvariantCulture),
                        rd_p5.Y.ToString(CultureInfo.InvariantCulture),
                        rd_j.X.ToString(CultureInfo.InvariantCulture),
                        rd_j.Y.ToString(CultureInfo.InvariantCulture),
                        rd_a.X.ToString(CultureInfo.InvariantCulture),
                        rd_a.Y.ToString(CultureInfo.InvariantCulture),
                        rd_p1.X.ToString(CultureInfo.InvariantCulture),
                        rd_p1.Y.ToString(CultureInfo.InvariantCulture));
                    break;

                // Mirror image pointing right: the flat top and bottom end at w−path_x_param, and
                // the tip is at (w, h/2).
                case Figures.LeftDirectedRoundOnly:
                    Point ld_p1 = new Point(0, 0);
                    Point ld_p2 = new Point(path_width - path_x_param, 0);
                    Point ld_p3 = new Point(path_width, path_height / 2d);
                    Point ld_p4 = new Point(path_width - path_x_param, path_height);
                    Point ld_p5 = new Point(0, path_height);

                    // Offsets around the tip ld_p3 follow the slanted edges, so each shifts less
                    // than r in X. On a 45-degree slope with r=5, each moves about 3.54 in both X
                    // and Y.
                    Point ld_a = CalculatePointWithShift(ld_p1, ld_p5, corner_round);
                    Point ld_b = CalculatePointWithShift(ld_p1, ld_p2, corner_round);
                    Point ld_c = CalculatePointWithShift(ld_p2, ld_p1, corner_round);
                    Point ld_d = CalculatePointWithShift(ld_p2, ld_p3, corner_round);
                    Point ld_e = CalculatePointWithShift(ld_p3, ld_p2, corner_round);
                    Point ld_f = CalculatePointWithShift(ld_p3, ld_p4, corner_round);
                    Point ld_g = CalculatePointWithShift(ld_p4, ld_p3, corner_round);
                    Point ld_h = CalculatePointWithShift(ld_p4, ld_p5, corner_round);
                    Point ld_i = CalculatePointWithShift(ld_p5, ld_p4, corner_round);
                    Point ld_j = CalculatePointWithShift(ld_p5, ld_p1, corner_round);

                    sb_path = string.Format(
                        ROUNDED_5_POINTS_TEMPLATE,
                        ld_b.X.ToString(CultureInfo.InvariantCulture),
                        ld_b.Y.ToString(CultureInfo.InvariantCulture),
                        ld_c.X.ToString(CultureInfo.InvariantCulture),
                        ld_c.Y.ToString(CultureInfo.InvariantCulture),
                        ld_p2.X.ToString(CultureInfo.InvariantCulture),
                        ld_p2.Y.ToString(CultureInfo.InvariantCulture),
                        ld_d.X.ToString(CultureInfo.InvariantCulture),
                        ld_d.Y.ToString(CultureInfo.InvariantCulture),
                        ld_e.X.ToString(CultureInfo.InvariantCulture),
                        ld_e.Y.ToString(CultureInfo.InvariantCulture),
                        ld_p3.X.ToString(CultureInfo.InvariantCulture),
                        ld_p3.Y.ToString(CultureInfo.InvariantCulture),
                        ld_f.X.ToString(CultureInfo.InvariantCulture),
                        ld_f.Y.ToString(CultureInfo.InvariantCulture),
                        ld_g.X.ToString(CultureInfo.InvariantCulture),
                        ld_g.Y.ToString(CultureInfo.InvariantCulture),
                        ld_p4.X.ToString(CultureInfo.InvariantCulture),
                        ld_p4.Y.ToString(CultureInfo.InvariantCulture),
                        ld_h.X.ToString(CultureInfo.InvariantCulture),
                        ld_h.Y.ToString(CultureInfo.InvariantCulture),
                        ld_i.X.ToString(CultureInfo.InvariantCulture),
                        ld_i.Y.ToString(CultureInfo.InvariantCulture),
                        ld_p5.X.ToString(CultureInfo.InvariantCulture),
                        ld_p5.Y.ToString(CultureInfo.InvariantCulture),
                        ld_j.X.ToString(CultureInfo.InvariantCulture),
                        ld_j.Y.ToString(CultureInfo.InvariantCulture),
                        ld_a.X.ToString(CultureInfo.InvariantCulture),
                        ld_a.Y.ToString(CultureInfo.InvariantCulture),
                        ld_p1.X.ToString(CultureInfo.InvariantCulture),
                        ld_p1.Y.ToString(CultureInfo.InvariantCulture));
                    break;

                // Quadrilateral whose top-left corner is moved in to (path_x_param, 0). The left
                // side slants from there down to (0,h), while the other three sides stay
                // axis-aligned.
                case Figures.RightDirectedOnly:
                    Point rdo_p1 = new Point(path_x_param, 0);
                    Point rdo_p2 = new Point(path_width, 0);
                    Point rdo_p3 = new Point(path_width, path_height);
                    Point rdo_p4 = new Point(0, path_height);

                    Point rdo_a = CalculatePointWithShift(rdo_p1, rdo_p4, corner_round);
                    Point rdo_b = CalculatePointWithShift(rdo_p1, rdo_p2, corner_round);
                    Point rdo_c = CalculatePointWithShift(rdo_p2, rdo_p1, corner_round);
                    Point rdo_d = CalculatePointWithShift(rdo_p2, rdo_p3, corner_round);
                    Point rdo_e = CalculatePointWithShift(rdo_p3, rdo_p2, corner_round);
                    Point rdo_f = CalculatePointWithShift(rdo_p3, rdo_p4, corner_round);
                    Point rdo_g = CalculatePointWithShift(rdo_p4, rdo_p3, corner_round);
                    Point rdo_h = CalculatePointWithShift(rdo_p4, rdo_p1, corner_round);

                    // Order is the top edge, top-right, bottom-right, the bottom edge, and up the
                    // slanted side, closing at rdo_b.
                    sb_path = string.Format(
                        ROUNDED_4_POINTS_TEMPLATE,
                        rdo_b.X.ToString(CultureInfo.InvariantCulture),
                        rdo_b.Y.ToString(CultureInfo.InvariantCulture),
                        rdo_c.X.ToString(CultureInfo.InvariantCulture),
                        rdo_c.Y.ToString(CultureInfo.InvariantCulture),
                        rdo_p2.X.ToString(CultureInfo.InvariantCulture),
                        rdo_p2.Y.ToString(CultureInfo.InvariantCulture),
                        rdo_d.X.ToString(CultureInfo.InvariantCulture),
                        rdo_d.Y.ToString(CultureInfo.InvariantCulture),
                        rdo_e.X.ToString(CultureInfo.InvariantCulture),
                        rdo_e.Y.ToString(CultureInfo.InvariantCulture),
                        rdo_p3.X.ToString(CultureInfo.InvariantCulture),
                        rdo_p3.Y.ToString(CultureInfo.InvariantCulture),
                        rdo_f.X.ToString(CultureInfo.InvariantCulture),
                        rdo_f.Y.ToString(CultureInfo.InvariantCulture),
                        rdo_g.X.ToString(CultureInfo.InvariantCulture),
                        rdo_g.Y.ToString(CultureInfo.InvariantCulture),
                        rdo_p4.X.ToString(CultureInfo.InvariantCulture),
                        rdo_p4.Y.ToString(CultureInfo.InvariantCulture),
                        rdo_h.X.ToString(CultureInfo.InvariantCulture),
                        rdo_h.Y.ToString(CultureInfo.InvariantCulture),
                        rdo_a.X.ToString(CultureInfo.InvariantCulture),
                        rdo_a.Y.ToString(CultureInfo.InvariantCulture),
                        rdo_p1.X.ToString(CultureInfo.InvariantCulture),
                        rdo_p1.Y.ToString(CultureInfo.InvariantCulture));
                    break;

                // Mirror of the previous case: the top-right corner moves in to (w−path_x_param,
                // 0), and the right side slants down to (w,h).
                case Figures.LeftDirectedOnly:
                    Point ldo_p1 = new Point(0,0);
                    Point ldo_p2 = new Point(path_width-path_x_param,0);
                    Point ldo_p3 = new Point(path_width, path_height);
                    Point ldo_p4 = new Point(0, path_height);

                    Point ldo_a = CalculatePointWithShift(ldo_p1, ldo_p4, corner_round);
                    Point ldo_b = CalculatePointWithShift(ldo_p1, ldo_p2, corner_round);
                    Point ldo_c = CalculatePointWithShift(ldo_p2, ldo_p1, corner_round);
                    Point ldo_d = CalculatePointWithShift(ldo_p2, ldo_p3, corner_round);
                    Point ldo_e = CalculatePointWithShift(ldo_p3, ldo_p2, corner_round);
                    Point ldo_f = CalculatePointWithShift(ldo_p3, ldo_p4, corner_round);
                    Point ldo_g = CalculatePointWithShift(ldo_p4, ldo_p3, corner_round);
                    Point ldo_h = CalculatePointWithShift(ldo_p4, ldo_p1, corner_round);
                    
                    sb_path = string.Format(
                        ROUNDED_4_POINTS_TEMPLATE,
                        ldo_b.X.ToString(CultureInfo.InvariantCulture),
                        ldo_b.Y.ToString(CultureInfo.InvariantCulture),
                        ldo_c.X.ToString(CultureInfo.InvariantCulture),
                        ldo_c.Y.ToString(CultureInfo.InvariantCulture),
                        ldo_p2.X.ToString(CultureInfo.InvariantCulture),
                        ldo_p2.Y.ToString(CultureInfo.InvariantCulture),
                        ldo_d.X.ToString(CultureInfo.InvariantCulture),
                        ldo_d.Y.ToString(CultureInfo.InvariantCulture),
                        ldo_e.X.ToString(CultureInfo.InvariantCulture),
                        ldo_e.Y.ToString(CultureInfo.InvariantCulture),
                        ldo_p3.X.ToString(CultureInfo.InvariantCulture),
                        ldo_p3.Y.ToString(CultureInfo.InvariantCulture),
                        ldo_f.X.ToString(CultureInfo.InvariantCulture),
                        ldo_f.Y.ToString(CultureInfo.InvariantCulture),
                        ldo_g.X.ToString(CultureInfo.InvariantCulture),
                        ldo_g.Y.ToString(CultureInfo.InvariantCulture),
                        ldo_p4.X.ToString(CultureInfo.InvariantCulture),
                        ldo_p4.Y.ToString(CultureInfo.InvariantCulture),
                        ldo_h.X.ToString(CultureInfo.InvariantCulture),
                        ldo_h.Y.ToString(CultureInfo.InvariantCulture),
                        ldo_a.X.ToString(CultureInfo.InvariantCulture),
                        ldo_a.Y.ToString(CultureInfo.InvariantCulture),
                        ldo_p1.X.ToString(CultureInfo.InvariantCulture),
                        ldo_p1.Y.ToString(CultureInfo.InvariantCulture));
                    break;

                // Ignores the radius and both shape parameters; the arcs span the full width at
                // mid-height.
                case Figures.Circle:
                    // path_height/2 is integer division, so h=25 places both arc endpoints at
                    // y=12.
                    sb_path = string.Format(CIRCLE_TEMPLATE, path_height/2, path_width);
                    break;

                // Any Figures value not handled above gets the rounded rectangle. It uses real
                // arcs of radius r rather than the Bezier corners of the polygon figures.
                default:
                    // For w=100, h=40 and r=10, the five placeholders become 10, 90, 100, 30 and
                    // 40.
                    sb_path = string.Format(
                        ROUNDED_RECTANGLE_TEMPLATE,
                        corner_round.ToString(CultureInfo.InvariantCulture),
                        (path_width - corner_round).ToString(CultureInfo.InvariantCulture),
                        path_width.ToString(CultureInfo.InvariantCulture),
                        (path_height - corner_round).ToString(CultureInfo.InvariantCulture),
                        path_height.ToString(CultureInfo.InvariantCulture));
                    break;
            }

            return sb_path;
        }



        /// <summary>
        /// Returns the point lenght units from start_point along the straight line toward
        /// end_point. It does not stop at end_point, so a longer length lands beyond it. If both
        /// points are equal, the vertical branch returns start_point, because Math.Sign(0) is 0.
        /// </summary>
        private static Point CalculatePointWithShift(Point start_point, Point end_point, double lenght)
        {
            Point result;

            // Despite the names, start_y and end_y hold X coordinates and start_x and end_x hold Y
            // coordinates. The arithmetic below treats them that way, so it is the usual line y =
            // m·x + p.
            double start_y = start_point.X;
            double start_x = start_point.Y;
            double end_y = end_point.X;
            double end_x = end_point.Y;

            // A vertical segment has no finite slope. When the X values agree within 1e-7, the
            // point moves straight up or down by lenght, toward end_point.
            if (Math.Abs(start_y - end_y) < 0.0000001)
            {
                result = new Point(start_y, start_x + Math.Sign(end_x - start_x) * lenght);
                return result;
            }
            // m is the slope Δy/Δx of the line through both points, and p is its intercept.
            double m = (start_x - end_x) / (start_y - end_y);
            double p = start_x - m * start_y;
            // A step of lenght along the line changes X by lenght/√(1+m²), signed toward
            // end_point. For start (0,0), end (30,40) and lenght 10, m=4/3 and the X step is
            // √(100/(25/9)) = 6.
            double x = start_y < end_y ? start_y + Math.Sqrt((lenght * lenght) / (1 + m * m)) : start_y - Math.Sqrt((lenght * lenght) / (1 + m * m));
            // Y then comes from the line equation: 4/3 · 6 = 8, giving (6,8), exactly 10 from the
            // start.
            double y = m * x + p;
            result = new Point(x, y);
            return result;
        }
    }
}

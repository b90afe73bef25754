/*
 * Builds quads for the game's batched renderer by writing four vertices, four colours and four UVs
 * per quad into the shared vertices, colors and UVs arrays at slot quadIndex * 4, then advancing
 * quadIndex. Each method first checks that enough slots remain below numTotalQuads for everything
 * it will write. If not, it draws nothing and leaves quadIndex unchanged, so a multi-quad shape is
 * never left half written. Vertex y is the negated position.y plus offsets, depth comes from
 * z_offset, and most methods read texture coordinates from cur_atlas.left_top and right_bottom at
 * tex_index, so these must be set before a call. Shapes range from single plain, flipped, rotated,
 * faded and partially filled quads to three-part faded bars, four- and eight-quad frames,
 * segmented rings and tiles with their own UVs.
 */
using UnityEngine;

namespace Ralvelia
{
    public partial class RGame
    {
        /// <summary>
        /// Quad sequence designed for interpolated backgrounds
        /// </summary>
        /// <param name="position"> 
        /// position</param>
        /// <param name="w">width</param>
        /// <param name="h">height</param>
        /// <param name="middle">the span of the center height of the quad</param>
        /// <param name="c">Color</param>
        /// <param name="tex_index">tex index in atlas</param>
        /// <param name="a1">alpha of first value of center slice</param>
        /// <param name="a2">alpha of second value</param>
        public void DrawQuadBarFaded(Vector2 position, float w, float h, float middle,
            Color c, int tex_index, float a1, float a2)
        {
            // Moving the anchor left by half the middle width centres the middle quad on the given
            // x. With x = 10, middle = 4 and w = 2, the left cap spans 6..8, the middle 8..12 and
            // the right cap 12..14. position is a struct copy, so the caller's vector is
            // untouched.
            position.x -= middle * 0.5f;
            // Three quads are written, so slots quadIndex, quadIndex + 1 and quadIndex + 2 must
            // all be below numTotalQuads. With numTotalQuads = 100, the bar is drawn while
            // quadIndex is 97 or less.
            if (quadIndex < numTotalQuads - 2)
            {

                //left hand quad
                int st = quadIndex * 4;
                // The left cap is w wide to the left of the anchor, while h is a half height: the
                // quad reaches h above and below the row. Slot st is the lower-left corner, st + 1
                // upper-left, st + 2 upper-right and st + 3 lower-right, the same order the plain
                // quads below use.
                vertices[st].x = position.x - w;
                vertices[st + 1].x = position.x - w;

                vertices[st + 2].x = position.x;
                vertices[st + 3].x = position.x;


                // Vertex y is the negated position.y, so a larger position.y places the quad at a
                // smaller vertex y.
                vertices[st].y = -position.y - h;
                vertices[st + 1].y = -position.y + h;
                vertices[st + 2].y = -position.y + h;
                vertices[st + 3].y = -position.y - h;

                vertices[st].z = vertices[st + 1].z = vertices[st + 2].z = vertices[st + 3].z = z_offset;

                // The whole left cap takes alpha a1. c is a local copy of the struct, so changing
                // its alpha does not alter the caller's colour.
                c.a = a1;
                colors[st] = colors[st + 1] = colors[st + 2] = colors[st + 3] = c;


                // The cap samples the left half of the atlas cell. Its upper corners get
                // left_top.y and its lower corners right_bottom.y.
                UVs[st].x = cur_atlas.left_top[tex_index].x;
                UVs[st + 1].x = cur_atlas.left_top[tex_index].x;

                // The horizontal midpoint is the average of the cell's two u edges. The middle
                // quad and the right cap start from this same value, so the three pieces share u
                // along their joins.
                UVs[st + 3].x = UVs[st + 2].x = (cur_atlas.left_top[tex_index].x + cur_atlas.right_bottom[tex_index].x) * 0.5f;
                UVs[st + 2].y = cur_atlas.left_top[tex_index].y;
                UVs[st + 3].y = cur_atlas.right_bottom[tex_index].y;

                UVs[st].y = cur_atlas.right_bottom[tex_index].y;
                UVs[st + 1].y = cur_atlas.left_top[tex_index].y;

                quadIndex++;


                //center smooth quad


                st = quadIndex * 4;
                // The middle quad spans exactly middle units, from the anchor to anchor + middle,
                // and shares its left edge with the left cap's right edge.
                vertices[st].x = position.x;
                vertices[st + 1].x = position.x;

                vertices[st + 2].x = position.x + middle;
                vertices[st + 3].x = position.x + middle;


                vertices[st].y = -position.y - h;
                vertices[st + 1].y = -position.y + h;
                vertices[st + 2].y = -position.y + h;
                vertices[st + 3].y = -position.y - h;

                vertices[st].z = vertices[st + 1].z = vertices[st + 2].z = vertices[st + 3].z = z_offset;

                // The left corners take a1 and the right corners a2, so the colour blends across
                // the middle from one alpha to the other, while each cap stays flat at its own
                // alpha.
                c.a = a1;
                colors[st] = colors[st + 1] = c;
                c.a = a2;
                colors[st + 2] = colors[st + 3] = c;

                // All four u values sit on the cell's midpoint column, so the middle quad
                // stretches that single column across its width and varies only in v.
                UVs[st + 3].x = UVs[st + 2].x = UVs[st + 1].x = UVs[st].x = (cur_atlas.left_top[tex_index].x + cur_atlas.right_bottom[tex_index].x) * 0.5f;
                UVs[st + 2].y = cur_atlas.left_top[tex_index].y;
                UVs[st + 3].y = cur_atlas.right_bottom[tex_index].y;

                UVs[st].y = cur_atlas.right_bottom[tex_index].y;
                UVs[st + 1].y = cur_atlas.left_top[tex_index].y;
                quadIndex++;


                //Right hand side quad
                st = quadIndex * 4;
                // The right cap mirrors the left: it starts at anchor + middle and extends w
                // further right.
                vertices[st].x = position.x + middle; vertices[st + 1].x = position.x + middle;
                vertices[st + 2].x = position.x + middle + w; vertices[st + 3].x = position.x + middle + w;


                vertices[st].y = -position.y - h;
                vertices[st + 1].y = -position.y + h;
                vertices[st + 2].y = -position.y + h;
                vertices[st + 3].y = -position.y - h;

                vertices[st].z = vertices[st + 1].z = vertices[st + 2].z = vertices[st + 3].z = z_offset;

                // The flat alpha a2 matches the right edge of the middle quad, so there is no
                // alpha step at the join.
                c.a = a2;
                colors[st] = colors[st + 1] = colors[st + 2] = colors[st + 3] = c;


                // The right cap samples the right half of the cell, from the midpoint column to
                // right_bottom.x.
                UVs[st].x = UVs[st + 1].x = (cur_atlas.left_top[tex_index].x + cur_atlas.right_bottom[tex_index].x) * 0.5f;
                UVs[st + 2].x = cur_atlas.right_bottom[tex_index].x;
                UVs[st + 3].x = cur_atlas.right_bottom[tex_index].x;
                UVs[st + 2].y = cur_atlas.left_top[tex_index].y;
                UVs[st + 3].y = cur_atlas.right_bottom[tex_index].y;

                UVs[st].y = cur_atlas.right_bottom[tex_index].y;
                UVs[st + 1].y = cur_atlas.left_top[tex_index].y;

                quadIndex++;
            }
        }

        /// <summary>
        /// Advanced rendering quad method. 
        /// Provides a "fading" effect. Alpha is set to 0 on one side to show the direction of the fade.
        /// 0	3-->2
		///   	|   |
        /// 1	0-->1
        /// </summary>
        /// <param name='position'>
        /// Position.
        /// </param>
        /// <param name='scale'>
        /// Scale.
        /// </param>
        /// <param name='rotation'>
        /// Rotation.
        /// </param>
        /// <param name='color'>
        /// Color.
        /// </param>
        /// <param name='tex_index'>
        /// Tex_index.
        /// </param>
        /// <param name='dir'>
        /// Dir.
        /// </param>
        public void DrawQuadRotatedFaded(Vector2 position, Vector2 scale, float rotation, Color color, int tex_index, int dir)
        {
            // Only one quad is written, so a single test against numTotalQuads suffices. When the
            // buffer is full, the call does nothing.
            if (quadIndex < numTotalQuads)
            {
                // rotation is passed to Mathf.Sin and Mathf.Cos, so it is in radians. Both values
                // are computed once and reused for all eight coordinates.
                float r_s = Mathf.Sin(rotation);
                float r_c = Mathf.Cos(rotation);
                int st = quadIndex * 4;
                // scale holds half extents. Each corner is its local offset (±scale.x, ±scale.y)
                // turned by minus the angle in vertex space and added to the anchor, so a positive
                // rotation turns the quad clockwise when y points up. At rotation 0, sin is 0 and
                // cos is 1, which gives the axis-aligned corners, for example st at (x - scale.x,
                // -y - scale.y).
                vertices[st].x = position.x - r_c * scale.x - r_s * scale.y;
                vertices[st + 1].x = position.x - r_c * scale.x + r_s * scale.y;
                vertices[st + 2].x = position.x + r_c * scale.x + r_s * scale.y;
                vertices[st + 3].x = position.x + r_c * scale.x - r_s * scale.y;


                vertices[st].y = -position.y - r_c * scale.y + r_s * scale.x;
                vertices[st + 1].y = -position.y + r_c * scale.y + r_s * scale.x;
                vertices[st + 2].y = -position.y + r_c * scale.y - r_s * scale.x;
                vertices[st + 3].y = -position.y - r_c * scale.y - r_s * scale.x;

                vertices[st].z = vertices[st + 1].z = vertices[st + 2].z = vertices[st + 3].z = z_offset;
                // All four corners start with the full colour. The switch then clears alpha on the
                // two corners of one edge, so the quad fades from opaque on the opposite edge to
                // transparent on that one.
                colors[st] = colors[st + 1] = colors[st + 2] = colors[st + 3] = color;

                // dir picks the transparent edge in the quad's own unrotated frame: 0 is the -x
                // edge (st, st + 1), 1 the +y edge (st + 1, st + 2), 2 the +x edge (st + 2, st +
                // 3) and 3 the -y edge (st + 3, st). Any other value leaves the quad fully
                // coloured.
                switch (dir)
                {
                    case 0://x
                        colors[st].a = colors[st + 1].a = 0;
                        break;
                    case 1://y
                        colors[st + 1].a = colors[st + 2].a = 0;
                        break;
                    case 2://x
                        colors[st + 2].a = colors[st + 3].a = 0;
                        break;
                    case 3://y
                        colors[st + 3].a = colors[st].a = 0;
                        break;
                }

                // The UVs cover the whole atlas cell with the same corner mapping as an unrotated
                // quad, so the texture turns with the geometry.
                UVs[st].x = cur_atlas.left_top[tex_index].x;
                UVs[st + 1].x = cur_atlas.left_top[tex_index].x;

                UVs[st + 2].x = cur_atlas.right_bottom[tex_index].x;
                UVs[st + 3].x = cur_atlas.right_bottom[tex_index].x;
                UVs[st + 2].y = cur_atlas.left_top[tex_index].y;
                UVs[st + 3].y = cur_atlas.right_bottom[tex_index].y;

                UVs[st].y = cur_atlas.right_bottom[tex_index].y;
                UVs[st + 1].y = cur_atlas.left_top[tex_index].y;

                quadIndex++;
            }
        }

        /// <summary>
        /// Draws one axis-aligned quad whose half extents are scale, optionally mirroring its
        /// texture vertically.
        /// </summary>
        public void DrawQuadFlip(Vector2 position, Vector2 scale, Color color, int tex_index, bool flip)
        {
            if (quadIndex < numTotalQuads)
            {
                int st = quadIndex * 4;
                vertices[st].x = position.x - scale.x;
                vertices[st + 1].x = position.x - scale.x;
                vertices[st + 2].x = position.x + scale.x;
                vertices[st + 3].x = position.x + scale.x;


                vertices[st].y = -position.y - scale.y;
                vertices[st + 1].y = -position.y + scale.y;
                vertices[st + 2].y = -position.y + scale.y;
                vertices[st + 3].y = -position.y - scale.y;

                vertices[st].z = vertices[st + 1].z = vertices[st + 2].z = vertices[st + 3].z = z_offset;
                colors[st] = colors[st + 1] = colors[st + 2] = colors[st + 3] = color;


                // flip swaps only the v values. Unflipped, the upper corners (st + 1, st + 2) take
                // left_top.y and the lower ones right_bottom.y. Flipped, the lower corners take
                // left_top.y and the upper ones right_bottom.y, which turns the image upside down
                // while u stays the same.
                if (!flip)
                {
                    UVs[st].x = cur_atlas.left_top[tex_index].x;
                    UVs[st + 1].x = cur_atlas.left_top[tex_index].x;

                    UVs[st + 2].x = cur_atlas.right_bottom[tex_index].x;
                    UVs[st + 3].x = cur_atlas.right_bottom[tex_index].x;
                    UVs[st + 2].y = cur_atlas.left_top[tex_index].y;
                    UVs[st + 3].y = cur_atlas.right_bottom[tex_index].y;

                    UVs[st].y = cur_atlas.right_bottom[tex_index].y;
                    UVs[st + 1].y = cur_atlas.left_top[tex_index].y;
                }
                else
                {
                    UVs[st].x = cur_atlas.left_top[tex_index].x;
                    UVs[st + 1].x = cur_atlas.left_top[tex_index].x;

                    UVs[st + 2].x = cur_atlas.right_bottom[tex_index].x;
                    UVs[st + 3].x = cur_atlas.right_bottom[tex_index].x;
                    UVs[st].y = cur_atlas.left_top[tex_index].y;
                    UVs[st + 1].y = cur_atlas.right_bottom[tex_index].y;

                    UVs[st + 2].y = cur_atlas.right_bottom[tex_index].y;
                    UVs[st + 3].y = cur_atlas.left_top[tex_index].y;

                }

                quadIndex++;
            }
        }

        /// <summary>
        /// Draws quad top down
        /// </summary>
        public void DrawQuadPartial(Vector2 position, Vector2 scale, Color color, float partial, int tex_index, bool flip)
        {
            if (quadIndex < numTotalQuads)
            {
                int st = quadIndex * 4;
                vertices[st].x = position.x - scale.x;
                vertices[st + 1].x = position.x - scale.x;
                vertices[st + 2].x = position.x + scale.x;
                vertices[st + 3].x = position.x + scale.x;


                // The height shrinks symmetrically about the anchor: the quad reaches scale.y *
                // partial above and below it. So partial = 0.5 gives half the full height, and
                // partial = 0 collapses the quad to a line.
                vertices[st].y = -position.y - scale.y * partial;
                vertices[st + 1].y = -position.y + scale.y * partial;
                vertices[st + 2].y = -position.y + scale.y * partial;
                vertices[st + 3].y = -position.y - scale.y * partial;

                vertices[st].z = vertices[st + 1].z = vertices[st + 2].z = vertices[st + 3].z = z_offset;

                colors[st] = colors[st + 1] = colors[st + 2] = colors[st + 3] = color;

                // The v range is cut to match. The weights 0.5 - partial / 2 and 0.5 + partial / 2
                // are symmetric about 0.5: partial = 1 passes 0 and 1, partial = 0.5 passes 0.25
                // and 0.75, and partial = 0 passes 0.5 for both, so bottom and top come out equal.
                float bottom = RUtility.WeightedAverage(cur_atlas.left_top[tex_index].y, cur_atlas.right_bottom[tex_index].y, 0.5f - partial * 0.5f);
                float top = RUtility.WeightedAverage(cur_atlas.left_top[tex_index].y, cur_atlas.right_bottom[tex_index].y, 0.5f + partial * 0.5f);

                // Unflipped, the lower corners st and st + 3 take top and the upper corners take
                // bottom. Flipped reverses this, mirroring the visible strip vertically without
                // changing u.
                if (!flip)
                {
                    UVs[st].x = cur_atlas.left_top[tex_index].x;
                    UVs[st + 1].x = cur_atlas.left_top[tex_index].x;

                    UVs[st + 2].x = cur_atlas.right_bottom[tex_index].x;
                    UVs[st + 3].x = cur_atlas.right_bottom[tex_index].x;
                    UVs[st + 2].y = bottom;
                    UVs[st + 3].y = top;

                    UVs[st].y = top;
                    UVs[st + 1].y = bottom;
                }
                else
                {
                    UVs[st].x = cur_atlas.left_top[tex_index].x;
                    UVs[st + 1].x = cur_atlas.left_top[tex_index].x;

                    UVs[st + 2].x = cur_atlas.right_bottom[tex_index].x;
                    UVs[st + 3].x = cur_atlas.right_bottom[tex_index].x;
                    UVs[st].y = bottom;
                    UVs[st + 1].y = top;

                    UVs[st + 2].y = top;
                    UVs[st + 3].y = bottom;

                }

                quadIndex++;
            }
        }

        /// <summary>
        /// Draws quad top down, rotated
        /// </summary>
        public void DrawQuadPartialRotated(Vector2 position, Vector2 scale, float rotation, Color color, float partial, int tex_index, bool flip)
        {
            if (quadIndex < numTotalQuads)
            {
                float r_s = Mathf.Sin(rotation);
                float r_c = Mathf.Cos(rotation);
                int st = quadIndex * 4;
                // This uses the same rotation as DrawQuadRotatedFaded, except that the local y
                // half extent is scale.y * partial before rotating. The quad therefore shortens
                // along its own rotated axis rather than along vertex y.
                vertices[st].x = position.x - r_c * scale.x - r_s * scale.y * partial;
                vertices[st + 1].x = position.x - r_c * scale.x + r_s * scale.y * partial;
                vertices[st + 2].x = position.x + r_c * scale.x + r_s * scale.y * partial;
                vertices[st + 3].x = position.x + r_c * scale.x - r_s * scale.y * partial;


                vertices[st].y = -position.y - r_c * scale.y * partial + r_s * scale.x;
                vertices[st + 1].y = -position.y + r_c * scale.y * partial + r_s * scale.x;
                vertices[st + 2].y = -position.y + r_c * scale.y * partial - r_s * scale.x;
                vertices[st + 3].y = -position.y - r_c * scale.y * partial - r_s * scale.x;

                vertices[st].z = vertices[st + 1].z = vertices[st + 2].z = vertices[st + 3].z = z_offset;

                colors[st] = colors[st + 1] = colors[st + 2] = colors[st + 3] = color;

                // The v cut and the flip handling match DrawQuadPartial, so the visible texture
                // strip shrinks together with the geometry.
                float bottom = RUtility.WeightedAverage(cur_atlas.left_top[tex_index].y, cur_atlas.right_bottom[tex_index].y, 0.5f - partial * 0.5f);
                float top = RUtility.WeightedAverage(cur_atlas.left_top[tex_index].y, cur_atlas.right_bottom[tex_index].y, 0.5f + partial * 0.5f);

                if (!flip)
                {
                    UVs[st].x = cur_atlas.left_top[tex_index].x;
                    UVs[st + 1].x = cur_atlas.left_top[tex_index].x;

                    UVs[st + 2].x = cur_atlas.right_bottom[tex_index].x;
                    UVs[st + 3].x = cur_atlas.right_bottom[tex_index].x;
                    UVs[st + 2].y = bottom;
                    UVs[st + 3].y = top;

                    UVs[st].y = top;
                    UVs[st + 1].y = bottom;
                }
                else
                {
                    UVs[st].x = cur_atlas.left_top[tex_index].x;
                    UVs[st + 1].x = cur_atlas.left_top[tex_index].x;

                    UVs[st + 2].x = cur_atlas.right_bottom[tex_index].x;
                    UVs[st + 3].x = cur_atlas.right_bottom[tex_index].x;
                    UVs[st].y = bottom;
                    UVs[st + 1].y = top;

                    UVs[st + 2].y = top;
                    UVs[st + 3].y = bottom;

                }

                quadIndex++;
            }
        }

        /// <summary>
        /// Draws a frame of 4 quads
        /// used as a hair line quad system
        /// </summary>
        public void DrawFrame4(Vector2 position, float h, float middle_w, float middle_h,
            Color c, int tex_index)
        {
            // Shifting the anchor by half the inner width and height centres the inner rectangle,
            // middle_w by middle_h, on the given point. h is the border thickness outside that
            // rectangle.
            position.x -= middle_w * 0.5f;
            position.y -= middle_h * 0.5f;

            // Four quads need slots quadIndex through quadIndex + 3, hence the bound numTotalQuads
            // - 3.
            if (quadIndex < numTotalQuads - 3)
            {

                //Upper horzontal quad
                int st = quadIndex * 4;
                // The top strip is a trapezoid. Its inner edge runs along the inner rectangle from
                // x to x + middle_w, and its outer edge, h higher, is widened by h on each side.
                // The side strips are cut the same way, so the four pieces meet along 45-degree
                // diagonals at the corners without overlapping.
                vertices[st].x = position.x; vertices[st + 1].x = position.x - h;
                vertices[st + 2].x = position.x + middle_w + h; vertices[st + 3].x = position.x + middle_w;


                vertices[st].y = -position.y;
                vertices[st + 1].y = -position.y + h;
                vertices[st + 2].y = -position.y + h;
                vertices[st + 3].y = -position.y;

                vertices[st].z = vertices[st + 1].z = vertices[st + 2].z = vertices[st + 3].z = z_offset;

                colors[st] = colors[st + 1] = colors[st + 2] = colors[st + 3] = c;

                // The texture runs across the thickness. u is fixed at the cell's middle column,
                // the inner edge samples the cell's middle row, and the outer edge samples
                // left_top.y, so the strip shows the texture from its centre out to the left_top
                // row.
                UVs[st + 3].x = UVs[st + 2].x = UVs[st + 1].x = UVs[st].x = (cur_atlas.left_top[tex_index].x + cur_atlas.right_bottom[tex_index].x) * 0.5f;

                UVs[st].y = UVs[st + 3].y = (cur_atlas.left_top[tex_index].y + cur_atlas.right_bottom[tex_index].y) * 0.5f;
                UVs[st + 1].y = UVs[st + 2].y = cur_atlas.left_top[tex_index].y;

                quadIndex++;

                // left side quad
                st = quadIndex * 4;
                // The left strip spans the full height of the frame, diagonal corners included.
                // Its outer edge runs from -py - middle_h - h up to -py + h, and its inner edge
                // only along the inner rectangle.
                vertices[st].x = position.x - h; vertices[st + 1].x = position.x - h;
                vertices[st + 2].x = position.x; vertices[st + 3].x = position.x;


                vertices[st].y = -position.y - middle_h - h;
                vertices[st + 1].y = -position.y + h;
                vertices[st + 2].y = -position.y;
                vertices[st + 3].y = -position.y - middle_h;

                vertices[st].z = vertices[st + 1].z = vertices[st + 2].z = vertices[st + 3].z = z_offset;

                colors[st] = colors[st + 1] = colors[st + 2] = colors[st + 3] = c;


                // Here the gradient runs in u instead: the outer edge samples left_top.x and the
                // inner edge the middle column, with v held at the middle row.
                UVs[st].x = UVs[st + 1].x = (cur_atlas.left_top[tex_index].x);
                UVs[st + 3].x = UVs[st + 2].x = (cur_atlas.left_top[tex_index].x + cur_atlas.right_bottom[tex_index].x) * 0.5f;
                UVs[st].y = UVs[st + 3].y = UVs[st + 1].y = UVs[st + 2].y = (cur_atlas.left_top[tex_index].y + cur_atlas.right_bottom[tex_index].y) * 0.5f;

                quadIndex++;

                //  right side quad
                st = quadIndex * 4;

                // The right strip mirrors the left: its inner edge is at x + middle_w, and its
                // outer edge is h further right and extended by h above and below.
                vertices[st].x = position.x + middle_w; vertices[st + 1].x = position.x + middle_w;
                vertices[st + 2].x = position.x + middle_w + h; vertices[st + 3].x = position.x + middle_w + h;



                vertices[st].y = -position.y - middle_h;
                vertices[st + 1].y = -position.y;
                vertices[st + 2].y = -position.y + h;
                vertices[st + 3].y = -position.y - middle_h - h;

                vertices[st].z = vertices[st + 1].z = vertices[st + 2].z = vertices[st + 3].z = z_offset;

                colors[st] = colors[st + 1] = colors[st + 2] = colors[st + 3] = c;


                // The inner edge samples the middle column and the outer edge right_bottom.x, with
                // v held at the middle row.
                UVs[st + 2].x = UVs[st + 3].x = cur_atlas.right_bottom[tex_index].x;
                UVs[st].x = UVs[st + 1].x = (cur_atlas.left_top[tex_index].x + cur_atlas.right_bottom[tex_index].x) * 0.5f;

                UVs[st].y = UVs[st + 3].y = UVs[st + 1].y = UVs[st + 2].y = (cur_atlas.left_top[tex_index].y + cur_atlas.right_bottom[tex_index].y) * 0.5f;

                quadIndex++;

                // lower horzontal quad
                st = quadIndex * 4;

                // The bottom strip mirrors the top: its inner edge lies on the inner rectangle's
                // lower side, and its outer edge is h below and h wider on each side.
                vertices[st].x = position.x - h; vertices[st + 1].x = position.x;
                vertices[st + 2].x = position.x + middle_w; vertices[st + 3].x = position.x + middle_w + h;


                vertices[st].y = -position.y - middle_h - h;
                vertices[st + 1].y = -position.y - middle_h;
                vertices[st + 2].y = -position.y - middle_h;
                vertices[st + 3].y = -position.y - middle_h - h;

                vertices[st].z = vertices[st + 1].z = vertices[st + 2].z = vertices[st + 3].z = z_offset;

                colors[st] = colors[st + 1] = colors[st + 2] = colors[st + 3] = c;


                UVs[st + 3].x = UVs[st + 2].x = UVs[st + 1].x = UVs[st].x = (cur_atlas.left_top[tex_index].x + cur_atlas.right_bottom[tex_index].x) * 0.5f;

                // The inner edge samples the middle row and the outer edge right_bottom.y, with u
                // held at the middle column.
                UVs[st + 1].y = UVs[st + 2].y = (cur_atlas.left_top[tex_index].y + cur_atlas.right_bottom[tex_index].y) * 0.5f;
                UVs[st].y = UVs[st + 3].y = cur_atlas.right_bottom[tex_index].y;

                quadIndex++;
            }
        }

        /// <summary>
        /// Draws a frame using 8 quads
        /// </summary>
        public void DrawFrame(Vector2 position, float h, float middle_w, float middle_h,
            Color c, int tex_index)
        {
            // The centring matches DrawFrame4: the inner rectangle middle_w by middle_h is centred
            // on the given point, and h is the border thickness.
            position.x -= middle_w * 0.5f;
            position.y -= middle_h * 0.5f;
            // The eight quads are written only when quadIndex is below numTotalQuads - 8, so with
            // numTotalQuads = 100 that means quadIndex 91 or less. Unlike DrawFrame4, this border
            // is built nine-slice style from square corners and stretched edge strips, with no
            // diagonal joins and no centre quad.
            if (quadIndex < numTotalQuads - 8)
            {
                // UPPER HS
                int st = quadIndex * 4;
                // This is the top-left corner, an h by h square just outside the inner rectangle.
                // Its outer corner (st + 1) samples the cell's left_top corner and its inner
                // corner (st + 3) the cell's centre, so each corner square shows one quarter of
                // the texture.
                vertices[st].x = position.x - h; vertices[st + 1].x = position.x - h;
                vertices[st + 2].x = position.x; vertices[st + 3].x = position.x;


                vertices[st].y = -position.y;
                vertices[st + 1].y = -position.y + h;
                vertices[st + 2].y = -position.y + h;
                vertices[st + 3].y = -position.y;

                vertices[st].z = vertices[st + 1].z = vertices[st + 2].z = vertices[st + 3].z = z_offset;

                colors[st] = colors[st + 1] = colors[st + 2] = colors[st + 3] = c;


                UVs[st].x = UVs[st + 1].x = (cur_atlas.left_top[tex_index].x);
                UVs[st + 3].x = UVs[st + 2].x = (cur_atlas.left_top[tex_index].x + cur_atlas.right_bottom[tex_index].x) * 0.5f;
                UVs[st].y = UVs[st + 3].y = (cur_atlas.left_top[tex_index].y + cur_atlas.right_bottom[tex_index].y) * 0.5f;
                UVs[st + 1].y = UVs[st + 2].y = cur_atlas.left_top[tex_index].y;

                quadIndex++;

                // The top edge spans the inner width with height h. u is pinned to the middle
                // column, so only the vertical run from the middle row to left_top.y is stretched
                // along it.
                st = quadIndex * 4;
                vertices[st].x = position.x; vertices[st + 1].x = position.x;
                vertices[st + 2].x = position.x + middle_w; vertices[st + 3].x = position.x + middle_w;


                vertices[st].y = -position.y;
                vertices[st + 1].y = -position.y + h;
                vertices[st + 2].y = -position.y + h;
                vertices[st + 3].y = -position.y;


                vertices[st].z = vertices[st + 1].z = vertices[st + 2].z = vertices[st + 3].z = z_offset;

                colors[st] = colors[st + 1] = colors[st + 2] = colors[st + 3] = c;


                UVs[st + 3].x = UVs[st + 2].x = UVs[st + 1].x = UVs[st].x = (cur_atlas.left_top[tex_index].x + cur_atlas.right_bottom[tex_index].x) * 0.5f;
                UVs[st].y = UVs[st + 3].y = (cur_atlas.left_top[tex_index].y + cur_atlas.right_bottom[tex_index].y) * 0.5f;
                UVs[st + 1].y = UVs[st + 2].y = cur_atlas.left_top[tex_index].y;



                quadIndex++;


                // The top-right corner samples the quarter between the middle column and
                // right_bottom.x, and between the middle row and left_top.y.
                st = quadIndex * 4;
                vertices[st].x = position.x + middle_w; vertices[st + 1].x = position.x + middle_w;
                vertices[st + 2].x = position.x + middle_w + h; vertices[st + 3].x = position.x + middle_w + h;


                vertices[st].y = -position.y;
                vertices[st + 1].y = -position.y + h;
                vertices[st + 2].y = -position.y + h;
                vertices[st + 3].y = -position.y;

                vertices[st].z = vertices[st + 1].z = vertices[st + 2].z = vertices[st + 3].z = z_offset;

                colors[st] = colors[st + 1] = colors[st + 2] = colors[st + 3] = c;

                UVs[st + 2].x = UVs[st + 3].x = cur_atlas.right_bottom[tex_index].x;
                UVs[st].x = UVs[st + 1].x = (cur_atlas.left_top[tex_index].x + cur_atlas.right_bottom[tex_index].x) * 0.5f;
                UVs[st].y = UVs[st + 3].y = (cur_atlas.left_top[tex_index].y + cur_atlas.right_bottom[tex_index].y) * 0.5f;
                UVs[st + 1].y = UVs[st + 2].y = cur_atlas.left_top[tex_index].y;

                quadIndex++;

                // LOWER HS
                st = quadIndex * 4;
                // This strip covers the inner height on the left side. It samples from left_top.x
                // to the middle column, with v pinned to the middle row.
                vertices[st].x = position.x - h; vertices[st + 1].x = position.x - h;
                vertices[st + 2].x = position.x; vertices[st + 3].x = position.x;


                vertices[st].y = -position.y - middle_h;
                vertices[st + 1].y = -position.y;
                vertices[st + 2].y = -position.y;
                vertices[st + 3].y = -position.y - middle_h;

                vertices[st].z = vertices[st + 1].z = vertices[st + 2].z = vertices[st + 3].z = z_offset;

                colors[st] = colors[st + 1] = colors[st + 2] = colors[st + 3] = c;


                UVs[st].x = UVs[st + 1].x = (cur_atlas.left_top[tex_index].x);
                UVs[st + 3].x = UVs[st + 2].x = (cur_atlas.left_top[tex_index].x + cur_atlas.right_bottom[tex_index].x) * 0.5f;
                UVs[st].y = UVs[st + 3].y = UVs[st + 1].y = UVs[st + 2].y = (cur_atlas.left_top[tex_index].y + cur_atlas.right_bottom[tex_index].y) * 0.5f;

                quadIndex++;


                st = quadIndex * 4;
                // The right side strip covers the inner height, sampling from the middle column to
                // right_bottom.x with v at the middle row.
                vertices[st].x = position.x + middle_w; vertices[st + 1].x = position.x + middle_w;
                vertices[st + 2].x = position.x + middle_w + h; vertices[st + 3].x = position.x + middle_w + h;



                vertices[st].y = -position.y - middle_h;
                vertices[st + 1].y = -position.y;
                vertices[st + 2].y = -position.y;
                vertices[st + 3].y = -position.y - middle_h;
                vertices[st].z = vertices[st + 1].z = vertices[st + 2].z = vertices[st + 3].z = z_offset;

                colors[st] = colors[st + 1] = colors[st + 2] = colors[st + 3] = c;


                UVs[st + 2].x = UVs[st + 3].x = cur_atlas.right_bottom[tex_index].x;
                UVs[st].x = UVs[st + 1].x = (cur_atlas.left_top[tex_index].x + cur_atlas.right_bottom[tex_index].x) * 0.5f;

                UVs[st].y = UVs[st + 3].y = UVs[st + 1].y = UVs[st + 2].y = (cur_atlas.left_top[tex_index].y + cur_atlas.right_bottom[tex_index].y) * 0.5f;

                quadIndex++;


                //bottom
                st = quadIndex * 4;
                // The bottom-left corner sits below the inner rectangle. Its outer corner st
                // samples left_top.x and right_bottom.y, and its inner corner st + 2 samples the
                // cell's centre.
                vertices[st].x = position.x - h; vertices[st + 1].x = position.x - h;
                vertices[st + 2].x = position.x; vertices[st + 3].x = position.x;


                vertices[st].y = -position.y - middle_h - h;
                vertices[st + 1].y = -position.y - middle_h;
                vertices[st + 2].y = -position.y - middle_h;
                vertices[st + 3].y = -position.y - middle_h - h;

                vertices[st].z = vertices[st + 1].z = vertices[st + 2].z = vertices[st + 3].z = z_offset;

                colors[st] = colors[st + 1] = colors[st + 2] = colors[st + 3] = c;


                UVs[st].x = UVs[st + 1].x = (cur_atlas.left_top[tex_index].x);
                UVs[st + 3].x = UVs[st + 2].x = (cur_atlas.left_top[tex_index].x + cur_atlas.right_bottom[tex_index].x) * 0.5f;

                UVs[st + 1].y = UVs[st + 2].y = (cur_atlas.left_top[tex_index].y + cur_atlas.right_bottom[tex_index].y) * 0.5f;
                UVs[st].y = UVs[st + 3].y = cur_atlas.right_bottom[tex_index].y;

                quadIndex++;


                st = quadIndex * 4;
                // For the bottom edge, u is at the middle column, and v runs from the middle row
                // on the inner side to right_bottom.y on the outer side.
                vertices[st].x = position.x; vertices[st + 1].x = position.x;
                vertices[st + 2].x = position.x + middle_w; vertices[st + 3].x = position.x + middle_w;

                vertices[st].y = -position.y - middle_h - h;
                vertices[st + 1].y = -position.y - middle_h;
                vertices[st + 2].y = -position.y - middle_h;
                vertices[st + 3].y = -position.y - middle_h - h;

                vertices[st].z = vertices[st + 1].z = vertices[st + 2].z = vertices[st + 3].z = z_offset;

                colors[st] = colors[st + 1] = colors[st + 2] = colors[st + 3] = c;


                UVs[st + 3].x = UVs[st + 2].x = UVs[st + 1].x = UVs[st].x = (cur_atlas.left_top[tex_index].x + cur_atlas.right_bottom[tex_index].x) * 0.5f;

                UVs[st + 1].y = UVs[st + 2].y = (cur_atlas.left_top[tex_index].y + cur_atlas.right_bottom[tex_index].y) * 0.5f;
                UVs[st].y = UVs[st + 3].y = cur_atlas.right_bottom[tex_index].y;

                quadIndex++;


                st = quadIndex * 4;
                // The bottom-right corner samples the quarter between the cell's centre and its
                // right_bottom corner.
                vertices[st].x = position.x + middle_w; vertices[st + 1].x = position.x + middle_w;
                vertices[st + 2].x = position.x + middle_w + h; vertices[st + 3].x = position.x + middle_w + h;

                vertices[st].y = -position.y - middle_h - h;
                vertices[st + 1].y = -position.y - middle_h;
                vertices[st + 2].y = -position.y - middle_h;
                vertices[st + 3].y = -position.y - middle_h - h;

                vertices[st].z = vertices[st + 1].z = vertices[st + 2].z = vertices[st + 3].z = z_offset;

                colors[st] = colors[st + 1] = colors[st + 2] = colors[st + 3] = c;


                UVs[st + 2].x = UVs[st + 3].x = cur_atlas.right_bottom[tex_index].x;
                UVs[st].x = UVs[st + 1].x = (cur_atlas.left_top[tex_index].x + cur_atlas.right_bottom[tex_index].x) * 0.5f;
                UVs[st + 1].y = UVs[st + 2].y = (cur_atlas.left_top[tex_index].y + cur_atlas.right_bottom[tex_index].y) * 0.5f;
                UVs[st].y = UVs[st + 3].y = cur_atlas.right_bottom[tex_index].y;

                quadIndex++;


            }
        }

        /// <summary>
        /// Draws a closed ring as segs quads around position, each covering an equal angle step.
        /// The band lies between radius - thickness and radius + thickness, so thickness is half
        /// the band width.
        /// </summary>
        public void DrawFullRing(Vector2 position, float radius, float thickness, Color c, int tex_index, int segs = RINGx0_SEGMENTS)
        {
            float a, b;
            float sin_a, cos_a;
            float sin_b, cos_b;
            int st = 0;
            float r_outer = radius - thickness;
            float r_inner = radius + thickness;

            // fill in last point
            b = 0.0f;
            // Angle 0 is precomputed so the loop can carry each segment's end angle over as the
            // next segment's start. This costs one sine and cosine pair per segment instead of
            // two.
            sin_b = Mathf.Sin(b);
            cos_b = Mathf.Cos(b);

            // With numTotalQuads = 100 and segs = 32, the ring is drawn only while quadIndex is 67
            // or less. Otherwise the method returns before writing anything.
            if (quadIndex >= numTotalQuads - segs)
            {
                return;
            }

            // t_w is the angle step per segment. The loop builds each end angle as (i + 1) * t_w
            // rather than by repeated addition, so the last segment ends at segs * t_w, one full
            // turn back to angle 0.
            float t_w = DEGREES_360 / segs;
            // Every ring vertex uses the cell's middle column for u; only v varies.
            float uv = (cur_atlas.left_top[tex_index].x + cur_atlas.right_bottom[tex_index].x) * 0.5f;


            for (int i = 0; i < segs; i++)
            {
                a = b; sin_a = sin_b; cos_a = cos_b;
                b = (i + 1) * t_w; sin_b = Mathf.Sin(b); cos_b = Mathf.Cos(b);

                // indices would be p1.inner, p1.outer, p2.outer, p2.inner

                // get a new set of 4 indices
                st = (quadIndex) * 4;

                // Points are placed at (sin, cos) of the angle, so angle 0 lies straight along +y
                // from the centre and increasing angles move toward +x. Slots st + 3 and st + 2
                // sit at the start angle a, and st and st + 1 at the end angle b. st and st + 3
                // lie on the radius + thickness circle, and st + 1 and st + 2 on the radius -
                // thickness circle.
                vertices[st + 3].x = position.x + sin_a * r_inner;
                vertices[st + 3].y = -position.y + cos_a * r_inner;
                vertices[st + 2].x = position.x + sin_a * r_outer;
                vertices[st + 2].y = -position.y + cos_a * r_outer;
                vertices[st + 1].x = position.x + sin_b * r_outer;
                vertices[st + 1].y = -position.y + cos_b * r_outer;
                vertices[st].x = position.x + sin_b * r_inner;
                vertices[st].y = -position.y + cos_b * r_inner;

                vertices[st].z = vertices[st + 1].z = vertices[st + 2].z = vertices[st + 3].z = z_offset;



                // set colours
                colors[st] = colors[st + 1] = colors[st + 2] = colors[st + 3] = c;




                UVs[st].x = uv;
                UVs[st + 1].x = uv;
                UVs[st + 2].x = uv;
                UVs[st + 3].x = uv;

                // v runs across the band: corners on the radius + thickness circle take
                // left_top.y, and those on the radius - thickness circle take right_bottom.y. The
                // texture's vertical profile therefore becomes the ring's cross-section all the
                // way round.
                UVs[st].y = cur_atlas.left_top[tex_index].y;
                UVs[st + 1].y = cur_atlas.right_bottom[tex_index].y;
                UVs[st + 2].y = cur_atlas.right_bottom[tex_index].y;
                UVs[st + 3].y = cur_atlas.left_top[tex_index].y;

                quadIndex++;
            }
        }

        /// <summary>
        /// Tiled full quad backgrounds
        /// </summary>
        public void DrawTileFull(Vector2 position, float w, float h, Color c, float a)
        {
            // Unlike the atlas-based methods, this quad maps the whole texture, 0 to 1 in both u
            // and v, whatever cur_atlas holds.
            if (quadIndex < numTotalQuads)
            {

                // alpha is the only thing that changes, we accept as a param to save calculations
                c.a = a;

                // set locations
                // setup all vertices first
                int index = quadIndex * 4;
                // w and h are half extents here, so the tile spans 2 * w by 2 * h around position.
                vertices[index].x = position.x - w;
                vertices[index + 1].x = position.x - w;

                vertices[index + 2].x = position.x + w;
                vertices[index + 3].x = position.x + w;


                vertices[index].y = -position.y - h;
                vertices[index + 1].y = -position.y + h;
                vertices[index + 2].y = -position.y + h;
                vertices[index + 3].y = -position.y - h;

                vertices[index].z = vertices[index + 1].z = vertices[index + 2].z = vertices[index + 3].z = z_offset;



                // set colours
                colors[index] = colors[index + 1] = colors[index + 2] = colors[index + 3] = c;



                // setup uv for that sprite
                UVs[index].x = 0f;
                // The corners map as lower-left (0, 0), upper-left (0, 1), upper-right (1, 1) and
                // lower-right (1, 0), so v increases upward in vertex space.
                UVs[index + 1].x = 0f;

                UVs[index + 2].x = 1f;
                UVs[index + 3].x = 1f;
                UVs[index + 2].y = 1f;
                UVs[index + 3].y = 0f;

                UVs[index].y = 0f;
                UVs[index + 1].y = 1f;

                quadIndex++;
            }
        }

        /// <summary>
        /// Draws a quad with the same layout and alpha override as DrawTileFull, but with
        /// caller-supplied texture coordinates instead of the full 0 to 1 range.
        /// </summary>
        public void DrawTileUV(Vector2 position, float w, float h, Color c, float a, float u0, float v0, float u1, float v1)
        {
            if (quadIndex < numTotalQuads)
            {
                // Only the alpha of c is replaced. c is a copy, so the caller's colour keeps its
                // own alpha.
                c.a = a;

                int index = quadIndex * 4;
                vertices[index].x = position.x - w;
                vertices[index + 1].x = position.x - w;

                vertices[index + 2].x = position.x + w;
                vertices[index + 3].x = position.x + w;


                vertices[index].y = -position.y - h;
                vertices[index + 1].y = -position.y + h;
                vertices[index + 2].y = -position.y + h;
                vertices[index + 3].y = -position.y - h;

                vertices[index].z = vertices[index + 1].z = vertices[index + 2].z = vertices[index + 3].z = z_offset;



                // set colours
                colors[index] = colors[index + 1] = colors[index + 2] = colors[index + 3] = c;



                // setup uv for that sprite
                UVs[index].x = u0;
                // u0 goes to the left corners and u1 to the right, v0 to the lower corners and v1
                // to the upper. Passing u0 greater than u1, or v0 greater than v1, mirrors the
                // texture on that axis.
                UVs[index + 1].x = u0;

                UVs[index + 2].x = u1;
                UVs[index + 3].x = u1;
                UVs[index + 2].y = v1;
                UVs[index + 3].y = v0;

                UVs[index].y = v0;
                UVs[index + 1].y = v1;

                quadIndex++;
            }
        }



    }

}

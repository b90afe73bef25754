/*
 * Builds each frame's geometry by writing quads straight into the vertex, UV and color arrays of
 * render layers, then passing each layer's quad count back to it. Draw sets the order: camera
 * color and background tile, then the base and additive layers (particles, grid frame, grid cells,
 * rotating selector), then the UI layer. StartDrawing and SwapDrawing choose the current layer by
 * rebinding quadIndex, numTotalQuads, vertices, UVs, colors and url_drawing, and every quad write
 * and PreviousQuads* transform acts on that layer alone. A caller saves quadIndex before drawing a
 * group and then hands it to a PreviousQuads* method, which reshapes only the quads written since
 * then.
 */
using UnityEngine;
using System;

namespace Ralvelia
{
    public partial class RGame
    {
        public void Draw()
        {
            // Brightens the clear color while bg_flash is positive: each channel is scaled by 1 +
            // f³ and then raised by f²/2. For bg_flash 0.5, p = 1.125 and o = 0.125, so a channel
            // of 0.2 becomes 0.35. Nothing here clamps the result to 1.
            Color c = C_bg_cam;
            if (bg_flash > 0)
            {
                float p = (1 + bg_flash * bg_flash * bg_flash);
                float o = bg_flash * bg_flash * 0.5f;
                c.r = c.r * p + o;
                c.g = c.g * p + o;
                c.b = c.b * p + o;
            }
            game_manager.main_camera.camera.backgroundColor = c;

            // The background layer gets one tile in C_bg_image, flashed by the same formula as the
            // camera color, 302 wide and two units taller than the camera.
            StartDrawing(url[(int)RenderLayers.BG]);
            c = C_bg_image;
            if (bg_flash > 0)
            {
                float p = (1 + bg_flash * bg_flash * bg_flash);
                float o = bg_flash * bg_flash * 0.5f;
                c.r = c.r * p + o;
                c.g = c.g * p + o;
                c.b = c.b * p + o;
            }
            DrawTileFull(Vector2.zero, 302, UnityCamera.HEIGHT + 2, c, 1);
            EndDrawing();

            cur_atlas = atlas[0];

            // Both base layers are started so each one's quad index is reset to zero. BASE is
            // started last, so it is the current layer when drawing begins, and the first swap to
            // BASE_ADD resumes that layer at zero.
            StartDrawing(url[(int)RenderLayers.BASE_ADD]);
            StartDrawing(url[(int)RenderLayers.BASE]);

            DrawParticlesBG();
            // DrawGridFrame runs even when frame_alpha is zero because it is the method that moves
            // frame_alpha up or down each frame.
            DrawGridFrame();
            if (frame_alpha > 0)
            {
                // Marks the first grid quad on BASE. While the frame is half faded in or out, only
                // the BASE quads from here onward have their alpha scaled. Quads that
                // DrawSoloBlock writes to BASE_ADD through its own swaps are outside this range.
                int old_index = quadIndex;
                DrawGrid();
                DrawGridRotated();
                if (frame_alpha < 1)
                {
                    PreviousQuadsFade(old_index, frame_alpha);
                }
            }

            // Foreground particles go into the additive layer. Each layer has to be current when
            // EndDrawing is called, because EndDrawing reports quadIndex to url_drawing. That is
            // why BASE_ADD is ended first and the code then swaps back so BASE can be ended.
            SwapDrawing(url[(int)RenderLayers.BASE], url[(int)RenderLayers.BASE_ADD]);

            DrawParticlesFG();
            EndDrawing();
            SwapDrawing(url[(int)RenderLayers.BASE_ADD], url[(int)RenderLayers.BASE]);
            EndDrawing();

            // UI layer order: the pause overlay, then UI particles, then the top UI manager.
            StartDrawing(url[(int)RenderLayers.UI]);
            PauseFade();
            DrawParticlesUI();
            DrawUITop();

            if (debug_draw)
            {
                DrawDebug();
            }
            EndDrawing();
        }

        /// <summary>
        /// Checks every slot of both background managers and draws the live ones as rotated quads,
        /// bg1 before bg2. The quads go to whichever layer is current, which is BASE when Draw
        /// calls this.
        /// </summary>
        public void DrawParticlesBG()
        {
            ParticleManager pm = particle_bg1;
            for (int i = 0; i < pm.MAX_PARTICLES; i++)
            {
                if (pm.particle[i].alive)
                {
                    DrawQuadRotated(pm.particle[i].position, pm.particle[i].scale, pm.particle[i].rotation, pm.particle[i].color, pm.particle[i].tex_index);
                }
            }
            pm = particle_bg2;
            for (int i = 0; i < pm.MAX_PARTICLES; i++)
            {
                if (pm.particle[i].alive)
                {
                    DrawQuadRotated(pm.particle[i].position, pm.particle[i].scale, pm.particle[i].rotation, pm.particle[i].color, pm.particle[i].tex_index);
                }
            }
        }
        /// <summary>
        /// Same per-slot walk for the foreground manager. Draw calls it while BASE_ADD is current.
        /// </summary>
        public void DrawParticlesFG()
        {
            ParticleManager pm = particle_fg;
            for (int i = 0; i < pm.MAX_PARTICLES; i++)
            {
                if (pm.particle[i].alive)
                {
                    DrawQuadRotated(pm.particle[i].position, pm.particle[i].scale, pm.particle[i].rotation, pm.particle[i].color, pm.particle[i].tex_index);
                }
            }
        }
        /// <summary>
        /// Same per-slot walk for the UI manager, drawn into the UI layer.
        /// </summary>
        public void DrawParticlesUI()
        {
            ParticleManager pm = particle_ui;
            for (int i = 0; i < pm.MAX_PARTICLES; i++)
            {
                if (pm.particle[i].alive)
                {
                    DrawQuadRotated(pm.particle[i].position, pm.particle[i].scale, pm.particle[i].rotation, pm.particle[i].color, pm.particle[i].tex_index);
                }
            }
        }

        /// <summary>
        /// The grid origin is (-2, 4) grid units. The grid has 5 columns and 9 rows, and these
        /// fixed bounds have to match grid.cells. All connection bars are emitted before any block.
        /// DrawBlockConnections reads c.pos, which DrawSoloBlock writes in the second loop, so the
        /// bars use positions stored on the previous frame.
        /// </summary>
        public void DrawGrid()
        {
            Vector2 center = Vector2.right * -2 * GRID_SZ + Vector2.up * 4 * GRID_SZ;
            for (int i = 0; i < 5; i++)
            {
                for (int j = 0; j < 9; j++)
                {
                    DrawBlockConnections(grid.cells[i, j], i, j, center);
                }
            }
            for (int i = 0; i < 5; i++)
            {
                DrawGridColumn(i, center);
            }
        }

        public void DrawGridFrame()
        {
            // frame_alpha rises while gameplay runs unpaused and falls otherwise, at 2 per unit of
            // FRAMETIME_ACTUAL, so a full fade takes 0.5 of those units. The result is kept in
            // 0..1.
            if (!paused && game_state == GameState.GS_GAMEPLAY)
            {
                frame_alpha = Mathf.Min(1, frame_alpha + FRAMETIME_ACTUAL * 2);
            }
            else
            {
                frame_alpha = Mathf.Max(0, frame_alpha - FRAMETIME_ACTUAL * 2);
            }
            // frame_hue advances 0.01 per call and wraps at DEGREES_360. q = 0.5 + 0.5·sin stays
            // in 0..1 and blends from ui_hue1a toward ui_hue2a, with the hue wrapped mod 1. At sin
            // = 0, q = 0.5 and the hue sits halfway between the two.
            frame_hue = (frame_hue + 0.01f) % DEGREES_360;
            float q = 0.5f + Mathf.Sin(frame_hue) * 0.5f;
            Color c = HSBColor.ConvertToColor((cp.ui_hue1a + q * (cp.ui_hue2a - cp.ui_hue1a)) % 1, cp.ui_sat_lo, cp.ui_bri_lo);
            c.a = 0.9f * frame_alpha;
            DrawFrame(Vector2.zero, GRID_SZD * 0.99f, GRID_SZ * 4.55f, GRID_SZ * 8.55f, c, 41);
            // The second, thicker outline uses the sine phase shifted by 0.5, so the two frame
            // colors drift out of step.
            q = 0.5f + Mathf.Sin(frame_hue + 0.5f) * 0.5f;
            c = HSBColor.ConvertToColor((cp.ui_hue1a + q * (cp.ui_hue2a - cp.ui_hue1a)) % 1, cp.ui_sat_lo, cp.ui_bri_lo);
            c.a = 0.9f * frame_alpha;
            DrawFrame(Vector2.zero, GRID_SZD * 1.125f, GRID_SZ * 4.55f, GRID_SZ * 8.55f, c, 57);
        }

        /// <summary>
        /// Draws the nine cells of column i as base-grid copies, not overlay copies.
        /// </summary>
        public void DrawGridColumn(int i, Vector2 center)
        {
            for (int j = 0; j < 9; j++)
            {
                DrawSoloBlock(grid.cells[i, j], i, j, center, false);
            }
        }

        public void DrawBlockConnections(Cell c, int col, int row, Vector2 center)
        {
            // Empty cells, rotating cells and every cell while paused draw no bars. Bars are only
            // drawn toward the previous column and the previous row, so each matching pair is
            // linked once.
            if (c.type == CellType.EMPTY || c.rotating || paused)
            {
                return;
            }
            // The bar color is the block color with each channel shifted by -0.02..0.08, drawn
            // again every call, so bars mostly brighten and flicker.
            Color h = C_block[c.c_idx];
            h.r += UnityEngine.Random.Range(-0.02f, 0.08f);
            h.g += UnityEngine.Random.Range(-0.02f, 0.08f);
            h.b += UnityEngine.Random.Range(-0.02f, 0.08f);

            // v is 1.125·GRID_SZD. Each bar is placed v from c.pos in the neighbour's direction,
            // plus up to ±0.5 of jitter, and is 0.3·GRID_SZD thick.
            float v = GRID_SZD + GRID_SZD * 0.125f;
            float f = GRID_SZD;
            if (col > 0)
            {
                Cell adj = grid.cells[col - 1, row];
                // Cells link when they share c_idx and the neighbour is neither empty nor
                // rotating.
                if (adj.c_idx == c.c_idx && adj.type != CellType.EMPTY && !adj.rotating)
                {
                    DrawQuadUI(c.pos - Vector2.right * (v + UnityEngine.Random.Range(-0.5f, 0.5f)), f * 0.3f, f * UnityEngine.Random.Range(1f, 1.5f),
                        h, UnityEngine.Random.Range(0.5f, 0.7f), 20, false);
                    // Particle sparks along the bar are skipped in low-power mode. The bar quad
                    // itself is still drawn.
                    if (!game_manager.low_power)
                    {
                        particle_fg.CreateSimple2(c.pos - Vector2.right * (v + UnityEngine.Random.Range(-1f, 1f)), 17,
                            new Vector2(2, UnityEngine.Random.Range(20f, 30f)), 0.5f, 1, h,
                            UnityEngine.Random.Range(1.5f, 2f), UnityEngine.Random.Range(0.3f, 0.35f));
                    }
                }
            }
            if (row > 0)
            {
                // Row - 1 is placed at higher y by DrawSoloBlock, so this bar goes along +up.
                Cell adj = grid.cells[col, row - 1];
                if (adj.c_idx == c.c_idx && adj.type != CellType.EMPTY && !adj.rotating)
                {
                    DrawQuadUI(c.pos + Vector2.up * (v + UnityEngine.Random.Range(-0.5f, 0.5f)), f * UnityEngine.Random.Range(1, 1.5f), f * 0.3f,
                        h, UnityEngine.Random.Range(0.5f, 0.7f), 20, false);
                    if (!game_manager.low_power)
                    {
                        particle_fg.CreateSimple2(c.pos + Vector2.up * (v + UnityEngine.Random.Range(-1f, 1f)), 17,
                            new Vector2(UnityEngine.Random.Range(20f, 30f), 2), 1, 0.5f, h,
                            UnityEngine.Random.Range(1.5f, 2f), UnityEngine.Random.Range(0.3f, 0.35f));
                    }
                }
            }
        }

        /// <summary>
        /// Draws a single cell. y points down the screen, so subtracting it stacks rows upward. The
        /// method writes c.pos and may change c.wobble and the animation fields. overlay is true for
        /// the rotating selector's copy and false for the base grid.
        /// </summary>
        public void DrawSoloBlock(Cell c, int col, int row, Vector2 center, bool overlay = true)
        {
            Vector2 pos;
            pos.x = center.x + GRID_SZ * col;
            pos.y = center.y - GRID_SZ * row;
            // c.pos is stored before the overlay jitter, so it holds the plain grid position that
            // DrawBlockConnections reads.
            c.pos = pos;
            float s;
            Color h;
            Color t = C_block[c.c_idx];
            if (overlay)
            {
                // Each overlay cell moves around a circle of radius overlay_anim_strength. Adding
                // col + row to the phase puts neighbouring cells out of step.
                pos.x += Mathf.Sin(overlay_anim_state + col + row) * overlay_anim_strength;
                pos.y += Mathf.Cos(overlay_anim_state + col + row) * overlay_anim_strength;
            }
            switch (c.type)
            {
                case CellType.EMPTY:
                    // Empty cells are drawn only in the overlay, as a faint (alpha 0.2) square of
                    // random hue. An empty spot inside the selector stays visible, and an empty
                    // base cell draws nothing.
                    if (overlay)
                    {
                        h = HSBColor.ConvertToColor(UnityEngine.Random.Range(cp.ui_hue1a, cp.ui_hue2a) % 1, cp.ui_sat_hi, cp.ui_bri_hi);
                        s = GRID_SZD * 0.98f;
                        DrawQuadUI(pos, s, s, h, 0.2f, 50, false);
                    }
                    break;
                case CellType.NORMAL:
                case CellType.BOMB:
                case CellType.WIPER:
                case CellType.GRAY:
                    s = GRID_SZD;
                    h = t;
                    // The base copy of a rotating cell is only a soft glow, while its overlay copy
                    // draws the full block. The glow also sets wobble to at least a random 0..10,
                    // which the non-dropping branch turns into brightness and size later.
                    if (c.rotating && !overlay)
                    {
                        DrawQuadUI(pos, s * 1.15f, s * 1.15f, h, UnityEngine.Random.Range(0.4f, 0.6f), 50, false);
                        DrawQuadUI(pos, s, s, h, UnityEngine.Random.Range(0.15f, 0.2f), 6, false);
                        if (!game_manager.low_power)
                        {
                            DrawQuadUI(pos, s * 1.4f, s * 1.4f, h, UnityEngine.Random.Range(0.25f, 0.3f), 20, false);
                        }
                        c.wobble = Mathf.Max(UnityEngine.Random.Range(0f, 10f), c.wobble);
                    }
                    else
                    {
                        float sx = s;
                        float sy = s;
                        float w = 0;
                        float w2 = 0;

                        if (c.dropping)
                        {
                            // A dropping block is stretched and squeezed by the same factor. With
                            // falling_speed 1, sy = 1.5·s and sx = s/1.5. It is also drawn
                            // GRID_SZ·(1 - falling_amt) lower in y, a whole cell at falling_amt 0
                            // and none at 1, and it leaves a trail particle in particle_bg2.
                            sy = s * (1 + grid.falling_speed * 0.5f);
                            sx = s / (1 + grid.falling_speed * 0.5f);
                            pos.y -= GRID_SZ * (1 - grid.falling_amt);
                            particle_bg2.CreateSimple(pos, 21, new Vector2(sx * 1.3f, sy * 1.3f), 0, h, (game_manager.low_power) ? 0.3f : 0.5f, 0.3f + grid.falling_speed * 0.1f);
                        }
                        else
                        {
                            // Only still blocks wobble: w is half of wobble, and w2 is a random
                            // 50–100% of w. Both later scale brightness and glow size.
                            w = c.wobble * 0.5f;
                            w2 = w * UnityEngine.Random.Range(0.5f, 1f);
                        }

                        if (c.type == CellType.WIPER)
                        {
                            // Wipers get an outer halo whose brightness factor is random in
                            // 0.8..0.8 + block_flash/2.
                            DrawQuadUI(pos, sx * 1.55f, sy * 1.55f, h * UnityEngine.Random.Range(0.8f, 0.8f + cp.block_flash * 0.5f), UnityEngine.Random.Range(0.9f, 1f), 52, false);
                        }

                        if (!game_manager.low_power)
                        {
                            // The soft glow grows with wobble: at w = 2 it is 1.5 times the block
                            // size. Its color factor is 1.1 in additive mode and 0.6 otherwise.
                            float y = 1.4f + w * 0.05f;
                            DrawQuadUI(pos, sx * y, sy * y, h * (((cp.additive) ? 1.1f : 0.6f) + w * 0.1f), cp.block_alpha * UnityEngine.Random.Range(0.5f, 0.5f + cp.ui_flicker * 0.2f), 5, false);
                        }

                        // With ui_flicker 1, each channel is multiplied by a random 0.9..1.1.
                        // These multiplications add up on h across the later layers, so each later
                        // layer can drift further from the base color.
                        float g1 = 1 + cp.ui_flicker * 0.1f;
                        float g2 = 1 - cp.ui_flicker * 0.1f;
                        h.r *= UnityEngine.Random.Range(g2, g1);
                        h.g *= UnityEngine.Random.Range(g2, g1);
                        h.b *= UnityEngine.Random.Range(g2, g1);
                        DrawQuadUI(pos, sx, sy, h * (1f + w * 0.02f), cp.block_alpha * 0.8f, 3, false);

                        h.r *= UnityEngine.Random.Range(g2, g1);
                        h.g *= UnityEngine.Random.Range(g2, g1);
                        h.b *= UnityEngine.Random.Range(g2, g1);

                        if (c.type == CellType.GRAY)
                        {
                            if (!game_manager.low_power)
                            {
                                // Gray rings advance 0.005 per call, mod 1, and only when not in
                                // low-power mode.
                                c.anim_amt1 = (c.anim_amt1 + 0.005f) % 1;
                                int i;
                                float s2, rnd;
                                for (i = 0; i < 5; i++)
                                {
                                    // Each of the five rings takes its own hue step of 0.2 across
                                    // the ui hue range.
                                    h = HSBColor.ConvertToColor((cp.ui_hue1a + i * (cp.ui_hue2a - cp.ui_hue1a) * 0.2f) % 1, cp.ui_sat_hi, cp.ui_bri_lo);
                                    // A ring's phase (i/5 + anim_amt1) mod 1 sets both its size
                                    // (1.35 down to 1.10) and its alpha. For anim_amt1 = 0.1 and i
                                    // = 2, the phase is 0.5, so s2 = 1.225 and alpha = 0.5. Rings
                                    // shrink while they grow more opaque, then wrap back.
                                    s2 = 1.35f - ((i / 5f + c.anim_amt1) % 1f) * 0.25f;
                                    rnd = (i / 5f + c.anim_amt1) % 1f;
                                    DrawQuadUI(pos, sx * s2, sy * s2, h, rnd, 50, false);
                                }
                            }
                            // h is replaced by a hue near ui_hue1a, widened by gray_flash. All
                            // later layers of a gray cell use this color instead of the block
                            // color.
                            h = HSBColor.ConvertToColor(UnityEngine.Random.Range(cp.ui_hue1a, cp.ui_hue1a + cp.gray_flash) % 1, cp.ui_sat_hi, cp.ui_bri_lo);
                            DrawQuadUI(pos, sx * 0.85f, sy * 0.85f, h * (1.1f + w * 0.1f), UnityEngine.Random.Range(0.9f, 1f), 51, false);

                        }
                        else
                        {
                            // Color-blind mode lays the color index's icon over the block, dimmed
                            // by blind_bri and faded with frame_alpha. The icon is left off the
                            // base copy of a rotating cell.
                            if (color_blind)
                            {
                                if (!c.rotating || overlay)
                                {
                                    float br = cp.blind_bri;
                                    Color c5 = h;
                                    c5.r *= br;
                                    c5.g *= br;
                                    c5.b *= br;
                                    DrawQuadUI(pos, sx, sy, c5, UnityEngine.Random.Range(0.9f, 1f) * frame_alpha, GetColorIcon(c.c_idx), false);
                                }
                            }

                            // The inner core takes its hue from block_hue for this color index.
                            // Its alpha drops to 0.05 on the base copy of a rotating cell, so that
                            // copy stays a ghost.
                            Color center_color = HSBColor.ConvertToColor(cp.block_hue[c.c_idx], cp.inner_sat, cp.inner_bri + w * 0.05f);
                            DrawQuadUI(pos, sx * cp.inner_sz, sy * cp.inner_sz, center_color, cp.block_alpha * (c.rotating && !overlay ? 0.05f : 0.8f), (int)cp.tex_inner, false);

                            h.r *= UnityEngine.Random.Range(g2, g1);
                            h.g *= UnityEngine.Random.Range(g2, g1);
                            h.b *= UnityEngine.Random.Range(g2, g1);
                            if (!game_manager.low_power)
                            {
                                DrawQuadUI(pos, sx, sy, h * (1.2f + w2 * 0.15f), 0.4f, 16, false);
                            }
                        }

                        if (c.type == CellType.BOMB)
                        {
                            // Bomb rings advance 0.005 per call, mod 1.
                            c.anim_amt1 = (c.anim_amt1 + 0.005f) % 1f;
                            DrawQuadUI(pos, sx * 0.5f, sy * 0.5f, h * cp.bomb_bri, UnityEngine.Random.Range(0.8f, 1f), 41, false);
                            int i;
                            float s2;
                            for (i = 0; i < 5; i++)
                            {
                                // s2 = 0.5 + (phase mod 0.5) runs from 0.5 to 1, and alpha (1 -
                                // s2)·2 runs from 1 to 0, so rings grow outward as they fade. For
                                // i = 1 and anim_amt1 = 0.3, the phase is 0.5, so s2 = 0.5 and
                                // alpha = 1.
                                s2 = 0.5f + ((i / 5f + c.anim_amt1) % 0.5f);
                                DrawQuadUI(pos, sx * s2, sy * s2, h * (cp.bomb_bri + 0.05f), (1f - s2) * 2f, 42, false);
                            }
                        }
                        else if (c.type == CellType.WIPER)
                        {
                            DrawQuadUI(pos, sx * 1.4f, sy * 1.4f, h * cp.bomb_bri, UnityEngine.Random.Range(0.9f, 1f), 18, false);
                        }

                        // The glow pass goes into the additive layer. The swap saves the current
                        // quadIndex into BASE, so this method has to be entered while BASE is
                        // current. The swap back at the end of this branch restores BASE's index.
                        SwapDrawing(url[(int)RenderLayers.BASE], url[(int)RenderLayers.BASE_ADD]);

                        // The flicker band widens to ±25% for the additive pass.
                        g1 = 1 + cp.ui_flicker * 0.25f;
                        g2 = 1 - cp.ui_flicker * 0.25f;

                        h.r *= UnityEngine.Random.Range(g2, g1);
                        h.g *= UnityEngine.Random.Range(g2, g1);
                        h.b *= UnityEngine.Random.Range(g2, g1);
                        DrawQuadUI(pos, sx * 1.1f, sy * 1.1f, h * (((cp.additive) ? 1.3f : 1.2f) + w2 * 0.3f), frame_alpha, 50, false);

                        if (c.type == CellType.BOMB)
                        {
                            float s2 = UnityEngine.Random.Range(0.5f, 0.52f);
                            DrawQuadUI(pos, sx * s2, sy * s2, h * (cp.bomb_bri + 0.05f), UnityEngine.Random.Range(0.7f, 0.75f) * frame_alpha, 39, false);
                        }
                        else if (c.type == CellType.WIPER)
                        {
                            // The wiper stack layers rotated quads. anim_amt1 advances 0.011 per
                            // call and anim_amt2 advances 0.013, and they turn in opposite
                            // directions. Sums and differences of the two angles turn slowly.
                            // Additive mode brightens h by 0.05 at each step, and non-additive
                            // mode enlarges the first ring by 1.2.
                            DrawQuadUI(pos, sx * 1f, sy * 1f, h * (cp.bomb_bri + w2 * 0.2f), frame_alpha, 50, false);
                            if (!cp.additive)
                            {
                                DrawQuadUIRotated(pos, sx * 1.6f, sy * 1.6f, c.anim_amt1 * 2 - c.anim_amt2 * 2, h * (cp.bomb_bri * 0.5f), UnityEngine.Random.Range(0.65f, 0.7f) * frame_alpha, 14);
                            }
                            else
                            {
                                DrawQuadUI(pos, sx * 1.2f, sy * 1.2f, h * (cp.bomb_bri + 0.1f), UnityEngine.Random.Range(0.9f, 1f) * frame_alpha, 20, false);
                            }

                            float scale = UnityEngine.Random.Range(1f, 1.2f);
                            if (cp.additive)
                            {
                                h.r += 0.05f;
                                h.g += 0.05f;
                                h.b += 0.05f;
                            }
                            else
                            {
                                scale *= 1.2f;
                            }
                            // Both angles wrap at DEGREES_360. This differs from the mod-1 wrap
                            // that bomb and gray cells apply to the same field.
                            c.anim_amt1 = (c.anim_amt1 + 0.011f) % DEGREES_360;
                            DrawQuadUIRotated(pos, sx * scale, sy * scale, c.anim_amt1, h * (cp.bomb_bri + 0.05f), (cp.additive ? 1f : UnityEngine.Random.Range(0.8f, 0.85f)) * frame_alpha, 14);

                            scale = UnityEngine.Random.Range(1.3f, 1.5f);
                            if (cp.additive)
                            {
                                h.r += 0.05f;
                                h.g += 0.05f;
                                h.b += 0.05f;
                            }
                            c.anim_amt2 = (c.anim_amt2 + 0.013f) % DEGREES_360;
                            DrawQuadUIRotated(pos, sx * scale, sy * scale, -c.anim_amt2, h * (cp.bomb_bri + 0.1f), (cp.additive) ? 1f : UnityEngine.Random.Range(0.8f, 0.85f) * frame_alpha, 14);

                            DrawQuadUI(pos, sx * 1.4f, sy * 1.4f, h * cp.bomb_bri, 1f, 20, false);
                            DrawQuadUIRotated(pos, sx * 1.5f, sy * 1.5f, (c.anim_amt1 - c.anim_amt2), h * 1.2f, UnityEngine.Random.Range(0.9f, 1f) * frame_alpha, 11);

                            h.r += 0.05f;
                            h.g += 0.05f;
                            h.b += 0.05f;
                            DrawQuadUIRotated(pos, sx * 1.6f, sy * 1.6f, c.anim_amt2 * 2 - c.anim_amt1 * 2, h * 1.1f, UnityEngine.Random.Range(0.7f, 0.8f) * frame_alpha, 11);
                        }

                        // Returns to BASE at BASE_ADD's new count, so the next cell draws where
                        // this one stopped.
                        SwapDrawing(url[(int)RenderLayers.BASE_ADD], url[(int)RenderLayers.BASE]);
                    }
                    break;
            }
        }

        /// <summary>
        /// Maps color index 0..3 to icon entries 89..92. Any other index, including negative ones,
        /// falls through to 89.
        /// </summary>
        public int GetColorIcon(int idx)
        {
            switch (idx)
            {
                case 0:
                default:
                    return 89;
                case 1:
                    return 90;
                case 2:
                    return 91;
                case 3:
                    return 92;
            }
        }

        public void DrawGridRotated()
        {
            // Starting half a cell inside the grid origin (-2, 4) means that adding gs_col and
            // gs_row lands on the shared corner of cells (gs_col, gs_row) and (gs_col+1,
            // gs_row+1). That corner is the pivot point.
            Vector2 center = Vector2.right * -1.5f * GRID_SZ + Vector2.up * 3.5f * GRID_SZ;
            // Drives the overlay jitter phase at 4 per unit of FRAMETIME_ACTUAL, wrapped at
            // DEGREES_360.
            overlay_anim_state = (overlay_anim_state + FRAMETIME_ACTUAL * 4) % DEGREES_360;
            // gs_row of -1 means there is no selection, and the jitter radius resets to zero.
            if (gs_row > -1)
            {
                // The jitter radius eases toward 1.5, the fixed point of s = 0.8s + 0.3. Starting
                // from 0 it goes 0.3, 0.54, 0.732, and so on.
                overlay_anim_strength = overlay_anim_strength * 0.8f + 0.3f;
                // Records where the four overlay cells begin on each layer. BASE's start comes
                // from quadIndex, and BASE_ADD's start from its stored index, which the last swap
                // back wrote.
                int old_index = quadIndex;
                int v = url[(int)RenderLayers.BASE_ADD].quadIndex;
                center.x += GRID_SZ * gs_col;
                center.y += GRID_SZ * (gs_row * -1);
                last_center = center;

                int i = gs_col;
                int j = gs_row;
                // center2 equals DrawGrid's origin, so the overlay copies are first drawn on their
                // grid spots and then turned as a group.
                Vector2 center2; center2.x = -GRID_SZ * 2; center2.y = GRID_SZ * 4;

                // Needs gs_col + 1 < 5 and gs_row + 1 < 9, since the 2×2 block reads the next
                // column and row.
                DrawSoloBlock(grid.cells[i, j], i, j, center2, true);
                DrawSoloBlock(grid.cells[i + 1, j], i + 1, j, center2, true);
                DrawSoloBlock(grid.cells[i + 1, j + 1], i + 1, j + 1, center2, true);
                DrawSoloBlock(grid.cells[i, j + 1], i, j + 1, center2, true);

                // SMOOTH shows the raw gs_angle, and HYBRID skews it toward 90-degree steps. SNAP
                // eases toward the nearest step by 40% per call: from 0, a target T shows 0.4T,
                // then 0.64T. Any other value keeps the HYBRID default.
                float skewed_angle = RUtility.SkewTowardsIncrement(DEGREES_90, gs_angle);
                switch (turn_type)
                {
                    case TurnType.SMOOTH:
                        skewed_angle = gs_angle;
                        break;
                    case TurnType.HYBRID:
                        skewed_angle = RUtility.SkewTowardsIncrement(DEGREES_90, gs_angle);
                        break;
                    case TurnType.SNAP:
                        float snap_angle = RUtility.SnapValue(gs_angle, DEGREES_90);
                        prev_snap_angle = prev_snap_angle * 0.6f + snap_angle * 0.4f;
                        skewed_angle = prev_snap_angle;
                        break;
                }
                // skew_diff is how much the shown angle changed since the last call. Its sign
                // tells CreatePivotSubtle the direction.
                float skew_diff = prev_skewed_angle - skewed_angle;
                prev_skewed_angle = skewed_angle;

                // In the editor, the change is ignored while mouse_frames is below 2, so no pivot
                // effect fires then.
                if (mouse_frames < 2 && Application.isEditor)
                {
                    skew_diff = 0;
                }

                // PreviousQuadsRotate works only on the current layer. The code rotates BASE's new
                // quads, swaps to rotate BASE_ADD's new quads around the same pivot, then swaps
                // back.
                PreviousQuadsRotate(old_index, center, skewed_angle);
                SwapDrawing(url[(int)RenderLayers.BASE], url[(int)RenderLayers.BASE_ADD]);
                PreviousQuadsRotate(v, center, skewed_angle);
                SwapDrawing(url[(int)RenderLayers.BASE_ADD], url[(int)RenderLayers.BASE]);
                if (Mathf.Abs(skew_diff) > 0.001f)
                {
                    float hl = GRID_SZ * UnityEngine.Random.Range(0.25f, 0.3f);
                    CreatePivotSubtle(center, hl, Mathf.Abs(skew_diff), (skew_diff < 0));
                }
            }
            else
            {
                overlay_anim_strength = 0;
            }
        }

        public void PauseFade()
        {
            // pause_fade heads to 0 when paused and to 1 otherwise, at 2 per unit of
            // FRAMETIME_ACTUAL.
            if (paused)
            {
                pause_fade = Mathf.Max(0, pause_fade - FRAMETIME_ACTUAL * 2);
            }
            else
            {
                pause_fade = Mathf.Min(1, pause_fade + FRAMETIME_ACTUAL * 2);
            }
            // Below 1, two full-screen quads darken the view. At pause_fade 0.5 their alphas are
            // 0.15 and 0.25, and fully paused they are 0.3 and 0.5.
            if (pause_fade < 1)
            {
                DrawQuadUI(Vector2.zero, 500, 500, C_bg_cam, 0.3f - pause_fade * 0.3f, 7, false);
                DrawQuadUI(Vector2.zero, 500, 500, C_bg_image, 0.5f - pause_fade * 0.5f, 28, false);
            }
        }
     
        private void DrawDebug()
        {
            
        }
        private void DrawUIBack()
        {
            ui_manager[(int)UILayerTypes.BACK].Draw();
        }

        private void DrawUITop()
        {
            // Draws the overlay UI manager into whichever layer is current, which is the UI layer
            // when Draw calls it.
            ui_manager[(int)UILayerTypes.OVERLAY].Draw();
        }

        public void InitAtlasUVs()
        {
            // All NUM_ATLASES atlases are created, but only atlas 0 is filled here.
            atlas = new GameAtlas[NUM_ATLASES];
            int i;
            for (i = 0; i < NUM_ATLASES; i++)
            {
                atlas[i] = new GameAtlas();
            }
            InitAtlas0(atlas[0]);
            atlas[0].InitAtlasInfo();
            for (i = 0; i < atlas[0].num_entries; i++)
            {
                // Entry i is named after the AtlasIndex0 member whose value is i, in lower case. A
                // value with no member gives its number as text.
                atlas[0].names[i] = ((AtlasIndex0)i).ToString().ToLower();
            }

            font = new FontInfo[NUM_FONTS];
            for (i = 0; i < NUM_FONTS; i++)
            {
                font[i] = new FontInfo();
            }
            // Only font 0 is filled, with its text UVs taken from atlas 0. It becomes cur_font,
            // which the DrawString methods use, so this has to run before any text is drawn.
            InitCharInfo0(font[0]);       
            font[0].InitTextUVs(atlas[0], 0);
            cur_font = font[0];
        }

        public void StartDrawing(UnityRenderLayer url)
        {
            // Resets both the game's and the layer's quad index to zero and binds the layer's
            // arrays. All quad writes go to this layer until the next StartDrawing or SwapDrawing.
            numTotalQuads = url.MXnumQuads;
            quadIndex = 0;
            url.quadIndex = 0;
            vertices = url.MXvertices;
            UVs = url.MXUVs;
            colors = url.MXcolors;
            url_drawing = url;
        }

        public void EndDrawing()
        {
            // Reports the current quad count to url_drawing, so the layer being ended has to be
            // the current one.
            url_drawing.EndDrawing(quadIndex);
        }

        public void SwapDrawing(UnityRenderLayer url_to_pause, UnityRenderLayer url_to_activate)
        {
            // Saves the running count into the layer being paused and resumes the other at its own
            // stored count. url_to_pause has to be the current layer, or the saved count lands on
            // the wrong layer.
            url_to_pause.quadIndex = quadIndex;
            url_drawing = url_to_activate;
            quadIndex = url_to_activate.quadIndex;
            numTotalQuads = url_drawing.MXnumQuads;
            vertices = url_drawing.MXvertices;
            UVs = url_drawing.MXUVs;
            colors = url_drawing.MXcolors;
        }

        public void FadeQuads(float fade, Color c_f)
        {
            // Covers every quad written to the current layer so far, not just a recent range.
            int num_verts = quadIndex * 4;
            int i;
            for (i = 0; i < num_verts; i++)
            {
                // Blends each RGB channel toward c_f: fade 1 keeps the original color, and fade 0
                // gives c_f. Alpha is not changed.
                colors[i].r = c_f.r * (1 - fade) + colors[i].r * fade;
                colors[i].g = c_f.g * (1 - fade) + colors[i].g * fade;
                colors[i].b = c_f.b * (1 - fade) + colors[i].b * fade;
                // Pushes z back by 70·(1 - fade²), so fade 0.5 adds 52.5. This adds to z, so
                // repeated calls stack up.
                vertices[i].z += 70 * (1 - fade * fade);
            }
        }

        /// <summary>
        /// Flattens every unused quad from quadIndex up to capacity by zeroing its x and y, so it
        /// has no area. Its z, color and UVs are left as they were.
        /// </summary>
        public void ZeroOutQuads()
        {
            int i;
            for (i = quadIndex; i < numTotalQuads; i++)
            {
                int index = i * 4;
                vertices[index].x = 0;
                vertices[index + 1].x = 0;
                vertices[index + 2].x = 0;
                vertices[index + 3].x = 0;
                vertices[index].y = 0;
                vertices[index + 1].y = 0;
                vertices[index + 2].y = 0;
                vertices[index + 3].y = 0;
            }
        }

        public void PreviousQuadsXFade(int old_index, float alpha1, float alpha2, float x1, float x2)
        {
            int j;
            // Like every PreviousQuads* method, this walks the quads from old_index to quadIndex -
            // 1. If old_index is not below quadIndex, nothing changes.
            for (int i = quadIndex - 1; i >= old_index; i--)
            {
                j = i * 4;
                for (int k = 0; k < 4; k++)
                {
                    // The alpha multiplier follows the vertex x from alpha1 at x1 to alpha2 at x2.
                    // Mathf.Lerp clamps t, so vertices outside that range get alpha1 or alpha2.
                    // For x1 = 0, x2 = 10 and x = 2.5, a = alpha1 + 0.25·(alpha2 - alpha1).
                    float a = Mathf.Lerp(alpha1, alpha2, (vertices[j + k].x - x1) / (x2 - x1));
                    colors[j + k].a *= a;
                }
            }
        }

        public void PreviousQuadsFade(int old_index, float alpha)
        {
            int j;
            for (int i = quadIndex - 1; i >= old_index; i--)
            {
                j = i * 4;
                for (int k = 0; k < 4; k++)
                {
                    // Multiplies alpha instead of setting it, so fading the same range twice
                    // compounds: 0.5 then 0.5 leaves 0.25.
                    colors[j + k].a *= alpha;
                }
            }
        }

        public void PreviousQuadsOffset(int old_index, Vector2 offset)
        {
            // Stored vertices hold negated y, so flipping offset.y moves quads by minus offset in
            // the caller's coordinates.
            offset.y *= -1;
            int j;
            for (int i = quadIndex - 1; i >= old_index; i--)
            {
                j = i * 4;
                for (int k = 0; k < 4; k++)
                {
                    vertices[j + k].x = vertices[j + k].x - offset.x;
                    vertices[j + k].y = vertices[j + k].y - offset.y;
                }
            }
        }

        public void PreviousQuadsRotate(int old_index, Vector2 position, float rotation)
        {
            float ux, uy;
            float sin = Mathf.Sin(rotation);
            float cos = Mathf.Cos(rotation);
            // The pivot's y is flipped to match the negated y stored in vertices. Each vertex is
            // then turned by a standard 2D rotation around it: with rotation π/2, a point at (1,
            // 0) from the pivot ends at (0, 1) in stored coordinates.
            position.y *= -1;
            int j;
            for (int i = quadIndex - 1; i >= old_index; i--)
            {
                j = i * 4;
                for (int k = 0; k < 4; k++)
                {
                    ux = vertices[j + k].x - position.x;
                    uy = vertices[j + k].y - position.y;
                    vertices[j + k].x = position.x + cos * ux - sin * uy;
                    vertices[j + k].y = position.y + sin * ux + cos * uy;
                }
            }
        }

        public void PreviousQuadsScale(int old_index, Vector2 position, float scale)
        {
            // Scales each vertex's distance from the pivot, whose y is flipped to the stored sign.
            // Scale 2 doubles the distance and 0 collapses the quads onto the pivot.
            position.y *= -1;
            float ux, uy;
            int j;
            for (int i = quadIndex - 1; i >= old_index; i--)
            {
                j = i * 4;
                for (int k = 0; k < 4; k++)
                {
                    ux = vertices[j + k].x - position.x;
                    uy = vertices[j + k].y - position.y;
                    vertices[j + k].x = position.x + scale * ux;
                    vertices[j + k].y = position.y + scale * uy;
                }
            }
        }

        public void PreviousQuadsScaleXY(int old_index, Vector2 position, float scalex, float scaley)
        {
            // Same as PreviousQuadsScale but with separate x and y factors. This lets a group be
            // squashed along one axis only.
            position.y *= -1;
            float ux, uy;
            int j;
            for (int i = quadIndex - 1; i >= old_index; i--)
            {
                j = i * 4;
                for (int k = 0; k < 4; k++)
                {
                    ux = vertices[j + k].x - position.x;
                    uy = vertices[j + k].y - position.y;
                    vertices[j + k].x = position.x + scalex * ux;
                    vertices[j + k].y = position.y + scaley * uy;
                }
            }
        }

        public void DrawStringAlignLeft(string s, Vector2 position, float scale, Color c)
        {
            int ch = 0;
            // Shifts the pen by the font's fixed offsets, scaled like the glyphs.
            position.y -= STRING_OFFSETY * scale;
            position.x += STRING_OFFSETX * scale;
            int i, index;
            for (i = 0; i < s.Length; i++)
            {
                ch = s[i];
                // Spaces get no quad but still advance the pen. Characters of 256 and above
                // neither draw nor advance. Once the buffer is full, later glyphs are dropped
                // while the pen keeps moving.
                if (s[i] != ' ' && ch < 256 && quadIndex < numTotalQuads)
                {
                    // Corners go lower-left, upper-left, upper-right, lower-right, with y negated
                    // for storage. Each corner's UV takes the matching left/right and top/bottom
                    // edge of the glyph's atlas rectangle.
                    index = quadIndex * 4;
                    vertices[index].x = position.x + cur_font.text_offset[ch].x * scale;
                    vertices[index + 1].x = position.x + cur_font.text_offset[ch].x * scale;
                    vertices[index + 2].x = position.x + cur_font.text_offset[ch].x * scale + cur_font.text_width_height[ch].x * scale;
                    vertices[index + 3].x = position.x + cur_font.text_offset[ch].x * scale + cur_font.text_width_height[ch].x * scale;
                    vertices[index].y = -(position.y + cur_font.text_offset[ch].y * scale) - cur_font.text_width_height[ch].y * scale;
                    vertices[index + 1].y = -(position.y + cur_font.text_offset[ch].y * scale);
                    vertices[index + 2].y = -(position.y + cur_font.text_offset[ch].y * scale);
                    vertices[index + 3].y = -(position.y + cur_font.text_offset[ch].y * scale) - cur_font.text_width_height[ch].y * scale;
                    // All four corners share z_offset and one color, so a glyph cannot carry a
                    // gradient.
                    vertices[index].z = vertices[index + 1].z = vertices[index + 2].z = vertices[index + 3].z = z_offset;
                    colors[index] = colors[index + 1] = colors[index + 2] = colors[index + 3] = c;
                    UVs[index].x = cur_font.text_left_top[ch].x;
                    UVs[index + 1].x = cur_font.text_left_top[ch].x;
                    UVs[index + 2].x = cur_font.text_right_bottom[ch].x;
                    UVs[index + 3].x = cur_font.text_right_bottom[ch].x;
                    UVs[index + 2].y = cur_font.text_left_top[ch].y;
                    UVs[index + 3].y = cur_font.text_right_bottom[ch].y;
                    UVs[index].y = cur_font.text_right_bottom[ch].y;
                    UVs[index + 1].y = cur_font.text_left_top[ch].y;
                    quadIndex++;
                }
                if (ch < 256)
                    position.x += cur_font.text_advance[ch] * scale;
            }
        }

        public void DrawStringAlignRight(string s, Vector2 position, float scale, Color c)
        {
            int ch = 0;
            position.y -= STRING_OFFSETY * scale;
            position.x += STRING_OFFSETX * scale;
            int i;
            for (i = 0; i < s.Length; i++)
            {
                // The first pass subtracts the total advance, so the string ends at the given x.
                // Advances of 10 and 12 at scale 1 start it 22 to the left. The second pass then
                // lays out glyphs exactly as DrawStringAlignLeft does.
                ch = s[i];
                if (ch < 256)
                    position.x -= cur_font.text_advance[ch] * scale;
            }
            int index;
            for (i = 0; i < s.Length; i++)
            {
                ch = s[i];
                if (s[i] != ' ' && ch < 256 && quadIndex < numTotalQuads)
                {
                    index = quadIndex * 4;
                    vertices[index].x = position.x + cur_font.text_offset[ch].x * scale;
                    vertices[index + 1].x = position.x + cur_font.text_offset[ch].x * scale;
                    vertices[index + 2].x = position.x + cur_font.text_offset[ch].x * scale + cur_font.text_width_height[ch].x * scale;
                    vertices[index + 3].x = position.x + cur_font.text_offset[ch].x * scale + cur_font.text_width_height[ch].x * scale;
                    vertices[index].y = -(position.y + cur_font.text_offset[ch].y * scale) - cur_font.text_width_height[ch].y * scale;
                    vertices[index + 1].y = -(position.y + cur_font.text_offset[ch].y * scale);
                    vertices[index + 2].y = -(position.y + cur_font.text_offset[ch].y * scale);
                    vertices[index + 3].y = -(position.y + cur_font.text_offset[ch].y * scale) - cur_font.text_width_height[ch].y * scale;
                    vertices[index].z = vertices[index + 1].z = vertices[index + 2].z = vertices[index + 3].z = z_offset;
                    colors[index] = colors[index + 1] = colors[index + 2] = colors[index + 3] = c;
                    UVs[index].x = cur_font.text_left_top[ch].x;
                    UVs[index + 1].x = cur_font.text_left_top[ch].x;
                    UVs[index + 2].x = cur_font.text_right_bottom[ch].x;
                    UVs[index + 3].x = cur_font.text_right_bottom[ch].x;
                    UVs[index + 2].y = cur_font.text_left_top[ch].y;
                    UVs[index + 3].y = cur_font.text_right_bottom[ch].y;
                    UVs[index].y = cur_font.text_right_bottom[ch].y;
                    UVs[index + 1].y = cur_font.text_left_top[ch].y;
                    quadIndex++;
                }
                if (ch < 256)
                    position.x += cur_font.text_advance[ch] * scale;
            }
        }
    }
}

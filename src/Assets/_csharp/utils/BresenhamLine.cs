/*
 * Draws a straight segment into a texture with the integer Bresenham method. Both ends are rounded
 * to whole pixels, and a square brush is stamped at every step.
 */
using UnityEngine;

public static class BresenhamLine {
    // draws line a->b, each point a thickness x thickness square (no Apply)
    public static void drawLineOnTexture(Texture2D tex, Line line, Color color, int thickness) {
        int x0 = Mathf.RoundToInt(line.a.x);
        int y0 = Mathf.RoundToInt(line.a.y);
        int x1 = Mathf.RoundToInt(line.b.x);
        int y1 = Mathf.RoundToInt(line.b.y);
        int dx = Mathf.Abs(x1 - x0);
        // dy is kept negative so that err = dx + dy tracks the error of both axes together; each
        // pass can step in x, in y, or in both.
        int dy = -Mathf.Abs(y1 - y0);
        int sx = x0 < x1 ? 1 : -1;
        int sy = y0 < y1 ? 1 : -1;
        int err = dx + dy;

        while (true) {
            stamp(tex, x0, y0, color, thickness);
            if (x0 == x1 && y0 == y1) break;
            int e2 = 2 * err;
            if (e2 >= dy) { err += dy; x0 += sx; }
            if (e2 <= dx) { err += dx; y0 += sy; }
        }
    }

    static void stamp(Texture2D tex, int x, int y, Color color, int thickness) {
        // start centres the brush. Thickness 3 covers offsets -1..1, thickness 4 covers -2..1, and
        // thickness 0 stamps nothing.
        int start = -(thickness / 2);
        for (int j = start; j < start + thickness; j++) {
            for (int i = start; i < start + thickness; i++) {
                tex.SetPixel(x + i, y + j, color);
            }
        }
    }
}

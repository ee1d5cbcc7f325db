/*
 * Redraws a square texture as a disc or ring cut into coloured sectors, one for each step of the
 * current exercise. skin and exercise must both be set before render is called. render rebuilds
 * every pixel from a transparent start. It first works out where each step ends as a fraction of
 * the exercise's duration. It then finds the angle of each pixel inside the circle and gives it
 * the colour of the first step ending beyond that angle.
 */
using UnityEngine;

// Draws an exercise's steps as a pie: angle 0 at the top, clockwise, each step's share by duration.
public class DialRenderer {
    private static Color CLEAR_COLOR = new Color(1.0f, 1.0f, 1.0f, 0.0f);
    Texture2D texture_;
    bool filled_;
    int thickness_;
    AppSkin skin_;
    WorkoutExercise exercise_;

    public AppSkin skin {
        get { return skin_; }
        set { skin_ = value; }
    }
    public Texture2D texture {
        get { return texture_; }
    }
    public WorkoutExercise exercise {
        get { return exercise_; }
        set { exercise_ = value; }
    }

    /// <summary>
    /// When filled is false, only a ring thickness pixels wide at the outer edge is drawn. The
    /// texture is square, textureDim on each side.
    /// </summary>
    public DialRenderer(int textureDim, bool filled, int thickness) {
        texture_ = new Texture2D(textureDim, textureDim);
        filled_ = filled;
        thickness_ = thickness;
    }

    public void render() {
        int dim = texture_.width;
        Color[] pixels = new Color[dim * dim];
        for (int i = 0; i < pixels.Length; i++) {
            pixels[i] = CLEAR_COLOR;
        }

        int count = exercise_.steps.Count;
        // ends holds cumulative fractions. With step durations 4, 2 and 6 and a duration() of 12,
        // ends is 0.333, 0.5 and 1.0, so a pixel at share 0.4 takes the second step's colour.
        float[] ends = new float[count];
        Color[] colors = new Color[count];
        float exerciseDuration = exercise_.duration();
        float current = 0.0f;
        for (int i = 0; i < count; i++) {
            current += exercise_.steps[i].duration;
            ends[i] = current / exerciseDuration;
            colors[i] = Helper.colorForActivity(skin_, exercise_.steps[i]);
            // Alpha is forced to 1, so even a delay step, which Helper gives transparent white,
            // shows as opaque white.
            colors[i].a = 1.0f;
        }

        float radius = dim / 2.0f;
        for (int y = 0; y < dim; y++) {
            for (int x = 0; x < dim; x++) {
                // Measures from the pixel's centre, so a dim of 100 puts the centre exactly
                // between pixels 49 and 50.
                float dx = x + 0.5f - radius;
                float dy = y + 0.5f - radius;
                float dist = Mathf.Sqrt(dx * dx + dy * dy);
                // With radius 50 and thickness 8, a ring keeps only pixels between 42 and 50 from
                // the centre.
                if (dist > radius || (!filled_ && dist < radius - thickness_)) continue;

                float share = Mathf.Atan2(dx, dy) / (2 * Mathf.PI);	// 0 at the top, clockwise
                // Atan2 spans -0.5..0.5 of a turn, so the left half is shifted into 0.5..1.
                if (share < 0) share += 1;
                for (int i = 0; i < count; i++) {
                    // A pixel whose share is at or past the last end matches no step and stays
                    // clear.
                    if (share < ends[i]) {
                        pixels[y * dim + x] = colors[i];
                        break;
                    }
                }
            }
        }
        texture_.SetPixels(pixels);
        texture_.Apply();
    }
}

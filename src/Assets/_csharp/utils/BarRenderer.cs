/*
 * Draws an exercise's timeline as a horizontal colored bar on a Texture2D. Each step is drawn in
 * the color that Helper.colorForActivity gives for the skin. draw lays out every step in
 * proportion to its share of the exercise duration. The guid overload of render extends the bar
 * for one step from the last recorded fraction, and updateWithExcercise resets that fraction to 0.
 * The file also holds plain point-holder types and static triangle and polygon hit tests.
 */
using System;
using UnityEngine;

public class BarRenderer {
    /// <summary>
    /// Fully transparent white, used to erase the texture.
    /// </summary>
    private static Color CLEAR_COLOR = new Color(1.0f, 1.0f, 1.0f, 0.0f);	// optinal make it a var, create for the panel...
    Texture2D texture_;
    int thickness_;
    AppSkin skin_;
    float scaleFactor_;
    Color clearColor_;

    /// <summary>
    /// Fraction already drawn by the guid render overload; 0 means the texture is cleared before
    /// the next segment.
    /// </summary>
    float percentageComplete_;
    WorkoutExercise exercise_;


    public float scaleFactor {
        get { return scaleFactor_; }
        set{ scaleFactor_ = value; }
    }
    public AppSkin skin {
        get { return skin_; }
        set { skin_ = value; }
    }
    public Color clearColor {
        get { return clearColor_; }
        set { clearColor_ = value; }
    }
    public Texture2D texture {
        get { return texture_; }
        set { texture_ = value; }
    }
    public int thickness {
        get { return thickness_; }
        set { thickness_ = value; }
    }
    public WorkoutExercise exercise {
        get { return exercise_; }
        set { exercise_ = value; }
    }

    /// <summary>
    /// This constructor creates no texture, so draw and clearTexture do nothing until one is
    /// assigned.
    /// </summary>
    public BarRenderer() {
        thickness_ = 2;
        clearColor_ = CLEAR_COLOR;
        scaleFactor_ = 1;
    }

    public BarRenderer(int textureDim, int thickness) {
        thickness_ = thickness;
        clearColor_ = CLEAR_COLOR;
        scaleFactor_ = 1;

        texture_ = new Texture2D(textureDim, textureDim);
    }
    public BarRenderer(Texture2D texture, int thickness) {
        texture_ = texture;
        thickness_ = thickness;
        scaleFactor_ = 1;
        clearColor_ = CLEAR_COLOR;
    }

    public void updateWithExcercise(WorkoutExercise exercise) {
        if (exercise != null) {
            // Progress resets only when a non-null exercise is given; null keeps the previous
            // exercise and progress.
            percentageComplete_ = 0.0f;
            exercise_ = exercise;
        }
    }

    public void render(Guid guid, float percentage, Color color) {
        // The sign of percentage is flipped first, and the flipped value is used for both the
        // segment end and the stored progress.
        percentage = -1 * percentage;

        if (percentageComplete_ == 0.0f) {
            clearTexture();
        }
        // Draws at most one segment, for the first step whose guid matches, at y equal to
        // thickness_ from the previous fraction to the new one; no match draws nothing.
        foreach (WorkoutStep step in exercise_.steps) {
            if (step.guid.Equals(guid)) {
                Line line = new Line();
                line.a.y = thickness_;
                line.b.y = thickness_;

                line.a.x = Mathf.RoundToInt(percentageComplete_ * texture_.width);
                line.b.x = Mathf.RoundToInt(percentage * texture_.width);
                BresenhamLine.drawLineOnTexture(texture_, line, Helper.colorForActivity(skin_, step), thickness_);
                texture_.Apply();

                percentageComplete_ = percentage;

                break;
            }
        }
    }
    public void render() {
        draw();
    }

    public void clearTexture() {
        if ( texture_ != null ) {
            // Builds one clearColor_ entry per pixel and writes them all at once.
            Color[] colors = new Color[(texture_.width) * (texture_.height)];
            for (int i = 0; i < colors.Length; i++) {
                colors[i] = clearColor_;
            }
            texture_.SetPixels(colors);
            texture_.Apply();
        }
    }

    void draw() {
        if ( exercise_ != null && texture_ != null ) {
            clearTexture();

            int duration_x = Mathf.RoundToInt(texture_.width * scaleFactor_);
            // With scaleFactor below 1 the bar is centered. Example: width 200 and scale 0.5 give
            // duration_x 100 and start_x 50.
            int start_x = (scaleFactor_ < 1) ? Mathf.RoundToInt(((texture_.width - duration_x) / 2)) : 0;

            Line line = new Line();
            line.a.y = thickness_;
            line.b.y = thickness_;
            line.a.x = start_x;

            float exerciseDuration = exercise_.duration();
            float current = 0.0f;

            foreach (WorkoutStep step in exercise_.steps) {
                current += step.duration;

                //----
                float loc = (current / exerciseDuration);  							//-- 0.0 - 1.0 position in the exercise
                // Each step ends at its cumulative fraction of exerciseDuration. Example:
                // durations 2, 3 and 5 out of 10, with width 100 and start 50, give end x values
                // 70, 100 and 150.
                line.b.x = Mathf.RoundToInt((loc * duration_x)) + start_x; 			// ---- (0 to texture.width*scale) + padding

                //----
                Color color = Helper.colorForActivity(skin_, step);
                // Alpha is forced to 1 so skin colors draw opaque on the transparent background.
                color.a = 1.0f;
                BresenhamLine.drawLineOnTexture(texture_, line, color, thickness_);
                // The next step starts where this one ended, so segments join without gaps.
                line.a.x = line.b.x;
            }

            texture_.Apply();
        }
    }
}



public class Line {
	public Vector2 a; 
	public Vector2 b; 
}


public class Triangle {
	public Vector2 a; 
	public Vector2 b; 
	public Vector2 c; 
}


public class BarycentricUVW {
	public float u;
	public float v;
	public float w;
}

public static class Barycentric {
	
	public static float triarea (float a, float b, float c )
	{
		//area by heron's formula
		float s = ( a + b + c ) / 2.0F;
		// Heron's formula from three side lengths; collinear points give an area of 0.
		return ( float ) Math.Sqrt ( s * ( s - a ) * ( s - b ) * ( s - c ) );
	}
	
	public static float dist (float x0, float y0, float x1, float y1)
	{
		//distance between 2D points
		float x = x1 - x0;
		float y = y1 - y0;
		return (float) Math.Sqrt( x * x + y * y );
	}
	
	public static void uvwFromPoint(float x0, float y0,float  x1, float y1, float x2, float y2,float  vx, float vy, BarycentricUVW uvw)
	{
		float a = Barycentric.dist(x0, y0, x1, y1);     //dist between 2 v2's
		float b = Barycentric.dist(x1, y1, x2, y2);
		float c = Barycentric.dist(x2, y2, x0, y0);
		float areaT = Barycentric.triarea(a, b, c);    //area of the whole triangle
		float x0v = Barycentric.dist(x0, y0, vx, vy);
		float x1v = Barycentric.dist(x1, y1, vx, vy);
		float x2v = Barycentric.dist(x2, y2, vx, vy);

		// Each weight is the area of the sub-triangle opposite one vertex divided by the whole
		// area. Example: triangle (0,0),(10,0),(0,10) and point (2,2) give u 0.6, v 0.2, w 0.2.
		// The areas are unsigned, so a point outside the triangle gives a sum above 1 rather than
		// a negative weight.
		uvw.u = Barycentric.triarea(b, x1v, x2v) / areaT;
		uvw.v = Barycentric.triarea(c, x0v, x2v) / areaT;
		uvw.w = Barycentric.triarea(a, x0v, x1v) / areaT;
	}
	
	public static bool isPointInTriangle(float x0, float y0,float x1, float y1, float x2, float y2, float vx, float vy, BarycentricUVW uvw) {

		Barycentric.uvwFromPoint(x0, y0, x1, y1, x2, y2, vx, vy, uvw);
		// A weight of 1 or more means the point is on a vertex, which is rejected. The 0.001
		// margin absorbs rounding in the area sum.
		if (uvw.u < 0 || uvw.u >= 1 || uvw.v < 0 || uvw.v >= 1 || uvw.w < 0 || uvw.w >= 1 || uvw.u + uvw.v + uvw.w > 1.001f) {
			return false;
		}
        return true;
    }

	public static bool pointInPolygon(int polySides, float[] polyX,float[] polyY, float x, float y) {
		int i;
		// j trails i, so each pass tests the edge from vertex j to vertex i; it starts at the last
		// vertex to close the polygon.
		int j= polySides-1 ;
		bool oddNodes = false;

		for (i = 0; i < polySides; i++) {
			// Half-open test: exactly one endpoint must lie below y, so a vertex on the ray is
			// counted once and the division below never has equal y values.
			if ((polyY[i] < y && polyY[j] >= y) || (polyY[j] < y && polyY[i] >= y)) {
				// Counts edges that cross the horizontal line at y to the left of x; an odd count
				// means the point is inside.
				if (polyX[i] + ( y - polyY[i] ) / ( polyY[j] - polyY[i] ) * ( polyX[j] - polyX[i] ) < x) {
					oddNodes = !oddNodes;
				}
			}
			j = i;
		}
		return oddNodes; 
	}
	
	/// <summary>
	/// Runs both hit tests on the same triangle (10,10),(10,90),(90,80) and logs the results so
	/// they can be compared.
	/// </summary>
	public static void test (float vx, float vy) {
		BarycentricUVW uvw = new BarycentricUVW();
		bool hit = Barycentric.isPointInTriangle (10, 10, 10, 90, 90, 80, vx, vy, uvw);
		Debug.Log("isPointInTriangle UVW: " + uvw.u + ":"+ uvw.v + ":"+ uvw.w + ":" + hit); 
		
		float[] pX = new float[3];
		float[] pY = new float[3];
		pX[0] = 10;
		pX[1] = 10;
		pX[2] = 90;
		pY[0] = 10;
		pY[1] = 90;
		pY[2] = 80;
		hit = Barycentric.pointInPolygon (3, pX, pY, vx, vy); 
		
		Debug.Log (" pointInPolygon: " + hit); 
	}
}

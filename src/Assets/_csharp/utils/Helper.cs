using UnityEngine;

public static class Helper {
    // the skin's colour for a step kind; delays and other steps are transparent white
    public static Color colorForActivity(AppSkin skin, WorkoutStep step) {
        if (step is InhaleActivity) return skin.inhaleColor;
        if (step is InhaleRetainActivity) return skin.retainColor;
        if (step is ExhaleActivity) return skin.exhaleColor;
        if (step is ExhaleRetainActivity) return skin.suspendColor;
        return new Color(1.0f, 1.0f, 1.0f, 0.0f);
    }
}

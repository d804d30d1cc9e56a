/// <summary>
/// Turns a progress value t from 0 to 1 into an eased fraction, either a cubic ease-in or a bounce
/// ease-in; for example, Cubic.In(0.5) gives 0.125.
/// </summary>
public static class Easing {
    public static class Cubic {
        public static float In(float t) {
            return t * t * t;
        }
    }

    public static class Bounce {
        public static float In(float t) {
            // Mirrors Out in both time and value, so the bounces come at the start: In(0) = 1 −
            // Out(1) = 0 and In(1) = 1 − Out(0) = 1.
            return 1f - Out(1f - t);
        }

        // Four arcs of falling heights, each touching 1 where it ends.
        static float Out(float t) {
            if(t < 1f / 2.75f) {
                return 7.5625f * t * t;
            }
            else if(t < 2f / 2.75f) {
                t -= 1.5f / 2.75f;
                return 7.5625f * t * t + 0.75f;
            }
            else if(t < 2.5f / 2.75f) {
                t -= 2.25f / 2.75f;
                return 7.5625f * t * t + 0.9375f;
            }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }
    }
}

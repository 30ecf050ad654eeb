public static class Constants { public const int NUM_OBJECTIVES = 4; }

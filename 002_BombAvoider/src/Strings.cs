/// <summary>
/// Asset-name constants: tile names in the shared material and content names.
/// </summary>
internal static class Strings
{
    /// <summary>
    /// Nested classes here only group the names by kind; they do not change any constant's value.
    /// </summary>
    public static class Tiles
    {
        public static class Planes
        {
            /// <summary>
            /// Each value is spelled exactly as its identifier, so changing a string changes which
            /// asset it names.
            /// </summary>
            public const string BomberPlane2 = "BomberPlane2";
            public const string Helicopter4 = "Helicopter4";
            public const string MultiBomberBuilding = "MultiBomberBuilding";
            public const string MultiBomberBuildingShadow = "MultiBomberBuildingShadow";
        }

        public static class Tractor
        {
            public const string Wheel = "Wheel";
        }

        public static class Generics
        {
            public const string White_Soft_16x16 = "White_Soft_16x16";
        }

        public static class War
        {
            public const string Tank_White_128_128 = "Tank_White_128_128";
        }
    }

    public static class Content2D
    {
        /// <summary>
        /// A content name rather than a tile name, so it sits outside Tiles.
        /// </summary>
        public const string MessageBackCoveredWhite = "MessageBackCoveredWhite";
    }

    public static class RadioEffects
    {
        public const string Paper_Shuffling1 = "Paper_Shuffling1";
    }
}

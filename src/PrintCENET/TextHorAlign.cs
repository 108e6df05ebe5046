namespace PrintCENET
{
    ///<summary>PrintCE helper to align text.</summary>
    public enum TextHorAlign : int
    {
        /// <summary>
        /// Values 0 to 2 come from declaration order; append new members only.
        /// </summary>
        hLeft,
        hRight,
        hCenter,
    }
}

namespace PrintCENET
{
    ///<summary>PrintCE helper to convert between measurement units.</summary>
    public enum MeasureUnit : int
    {
        /// <summary>
        /// Values follow declaration order from 0, so add new units last.
        /// </summary>
        kPixels,
        kInches,
        kMillimeters,
        kCentimeters,
        kPoints,
    }
}

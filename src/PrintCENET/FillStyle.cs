namespace PrintCENET
{
    ///<summary>PrintCE helper to fill an object</summary>
    public enum FillStyle : int
    {
        /// <summary>
        /// Explicit numbers keep 0 and 1 fixed even if members are reordered.
        /// </summary>
        Transparent = 0,
        Opaque = 1,
    }
}

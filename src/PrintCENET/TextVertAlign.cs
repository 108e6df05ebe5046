namespace PrintCENET
{
    ///<summary>PrintCE helper to align text lines.</summary>
    public enum TextVertAlign : int
    {
        /// <summary>
        /// Values 0 to 2 come from declaration order; append new members only.
        /// </summary>
        vTop, 
        vBottom,
        vCenter,
    }
}

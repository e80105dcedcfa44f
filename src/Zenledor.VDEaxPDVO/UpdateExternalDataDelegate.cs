namespace Zenledor.VDEaxPDVO
{
    using System;
    /// <summary>
    /// for extern form to retrun data.
    /// </summary>
    /// <param name="subjectInfo">event argument.</param>
    public delegate void UpdateExternalData(EventArgs subjectInfo);
}

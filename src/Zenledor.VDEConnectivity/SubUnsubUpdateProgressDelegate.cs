/*
 * Declares a callback that receives an EventHandler of XlsProgressEventArgs as its only argument.
 */
namespace Zenledor.VDEConnectivity
{
    using System;

    public delegate void SubUnsubUpdateProgressDelegate(EventHandler<XlsProgressEventArgs> ehXlsProgressChanged);
}

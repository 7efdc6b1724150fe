/*
 * Declares the handler signature for progress stream report events, passing the sender and its
 * arguments.
 */
using System.Windows.Forms;

namespace LanlaZa
{
    public delegate void ProgressStreamReportDelegate(object sender, ProgressStreamReportEventArgs args);
}

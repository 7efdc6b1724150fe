using System.Windows.Forms;
using Hudl.FFmpeg;
using Hudl.FFmpeg.Command;
using Hudl.FFmpeg.Enums;
using Hudl.FFmpeg.Settings;

namespace LanlaZa
{
    /// <summary>
    /// Signature for handlers that receive progress reports from a stream.
    /// </summary>
    public delegate void ProgressStreamReportDelegate(object sender, ProgressStreamReportEventArgs args);
}

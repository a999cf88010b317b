/*
 * Declares a void callback type whose handlers receive a shared StringBuilder to read or change.
 */
using System.Text;

namespace PanCom
{
    public delegate void ReportUpdater(StringBuilder sb);
}

/*
 * Declares a callback type that takes no arguments and returns nothing.
 */
namespace PanCom
{
    public delegate void WorkFinished();
}

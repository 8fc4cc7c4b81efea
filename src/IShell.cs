/*
 * Empty marker interface that declares no members.
 */
namespace SoltaRia.GooPatient
{
    public interface IShell
    {
    }
}

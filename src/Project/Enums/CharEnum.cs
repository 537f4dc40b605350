/*
 * None sits at 0, so default(CharEnum) is None; the eight named members run from 1 to 8.
 */
namespace Assets.Scripts.Project.Enums
{
    public enum CharEnum
    {
        None,
        Yavuz,
        Erdem,
        AliHaydar,
        Mucahit,
        Fethi,
        Ates,
        Feyzullah,
        Zafer
    }
}

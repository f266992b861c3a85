/*
 * Declares the armature kinds, each with a Description attribute holding its display label, and
 * the two characteristic categories, base and user-defined.
 */
using System.ComponentModel;

namespace DIAR_2
{
    public enum ArmatureType
    {
        [Description("Базовая")]
        Base = 0,
        [Description("Проволока")]
        Wire = 1,
        [Description("Стержн. гладк.")]
        SRod = 2,
        [Description("Стержн. Проф.")]
        PRod = 3,
        [Description("Канат")]
        Rope = 4,
        [Description("Трос")]
        Hawser = 5,
        [Description("Пользовательский тип")]
        User = 6
    }
    public enum CharacteristicCategory
    {
        BaseCat = 0,
        UserCat = 1,
    }
}

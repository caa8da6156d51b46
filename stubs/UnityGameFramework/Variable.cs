// Stand-in for GameFramework's Variable and UnityGameFramework's VarInt/VarULong/VarBool/VarFloat.
namespace GameFramework
{
    public abstract class Variable
    {
        public abstract object GetValue();
    }

    public abstract class Variable<T> : Variable
    {
        public T Value { get; set; }

        public override object GetValue()
        {
            return Value;
        }
    }
}

namespace UnityGameFramework.Runtime
{
    public sealed class VarInt : GameFramework.Variable<int>
    {
        public static implicit operator VarInt(int value) => new VarInt { Value = value };
        public static implicit operator int(VarInt value) => value.Value;
    }

    public sealed class VarULong : GameFramework.Variable<ulong>
    {
        public static implicit operator VarULong(ulong value) => new VarULong { Value = value };
        public static implicit operator ulong(VarULong value) => value.Value;
    }

    /// <summary>
    /// Unlike UnityGameFramework's VarBool and VarFloat, these two only convert from their value,
    /// not back to it.
    /// </summary>
    public sealed class VarBool : GameFramework.Variable<bool>
    {
        public static implicit operator VarBool(bool value) => new VarBool { Value = value };
    }

    public sealed class VarFloat : GameFramework.Variable<float>
    {
        public static implicit operator VarFloat(float value) => new VarFloat { Value = value };
    }
}

// Stand-in for GTA.Native: native calls the world model acts on.
using System;

namespace GTA.Native
{
    public enum Hash : ulong
    {
        DISABLE_CONTROL_ACTION = 0xFE99B66D079CF6BC
    }

    public static class Function
    {
        public static void Call(Hash hash, params object[] arguments)
        {
            switch (hash)
            {
                case Hash.DISABLE_CONTROL_ACTION:
                    WorldModel.DisabledControls.Add((int)arguments[1]);
                    break;
                // Any other hash throws here, whereas the real Function.Call invokes that native.
                default:
                    throw new NotSupportedException(hash.ToString());
            }
        }
    }
}

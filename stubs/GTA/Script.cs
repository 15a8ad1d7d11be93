// Stand-in for the script hook's Script base class: the host creates each subclass and raises its Tick and KeyDown.
using System;
using System.Windows.Forms;

namespace GTA
{
    public abstract class Script
    {
        public event EventHandler Tick;
        public event KeyEventHandler KeyDown;

        protected Script()
        {
            WorldModel.Scripts.Add(this);
        }

        internal void RaiseTick() => Tick?.Invoke(this, EventArgs.Empty);

        internal void RaiseKeyDown(KeyEventArgs e) => KeyDown?.Invoke(this, e);
    }
}

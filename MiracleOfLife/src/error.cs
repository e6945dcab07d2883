/*
 * Holds one message box request: the player, title, text, button labels, icon, status flags and an
 * IAsyncResult for the pending call.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace Miracle_Of_Life
{
    class error
    {
        public PlayerIndex Player;
        public bool Requested;
        public bool Show;
        public bool No_Load;
        public IAsyncResult Result;
        public String Title;
        public String Text;
        public List<String> Buttons;
        public MessageBoxIcon Alert;
    }
}

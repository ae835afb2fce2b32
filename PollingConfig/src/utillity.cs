/*
 * Holds a title string, set to a fixed text by the constructor.
 */
using System.Windows.Forms;
using Microsoft.Win32;

namespace PollingConfig
{
    public class utillity
    {
        public string TITLE;

        public utillity()
        {
            this.TITLE = "Unscrambler-Online";
        }

    }
}

/*
 * Holds one dialog's option strings in the order they are added, and stamps each new instance with
 * an id taken from a static counter that the constructor increments.
 */
using System.Collections.Generic;

namespace Ultima2D.CalvoRo
{
    public class DialogData
    {
        public static int nextId;
        public int id;
        private List<string> options;

        public DialogData()
        {
            options = new List<string>();
            id = nextId++;
        }

        public void addOption(string option)
        {
            options.Add(option);
        }

        public string getOption(int index)
        {
            return options[index];
        }

        public List<string> getOptions()
        {
            return options;
        }
    }
}

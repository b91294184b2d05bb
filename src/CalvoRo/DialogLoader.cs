/*
 * Reads a text file of dialog blocks into a list of DialogData until the stream ends. Each block
 * starts with a line holding its option count, followed by that many option lines. An option line
 * ending in a backslash is joined to the following line, with a newline in place of the backslash.
 * Any failure is printed and then rethrown, so the caller never receives a partly built loader.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace Ultima2D.CalvoRo
{
    class DialogLoader
    {

        public List<DialogData> dialogDatas;

        public DialogLoader(string filename)
        {
            dialogDatas = new List<DialogData>();
            try
            {
                using FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
                using StreamReader sr = new StreamReader(fs);

                while (!sr.EndOfStream)
                {
                    // A non-numeric count line throws, and the whole load fails.
                    int nums = Convert.ToInt32(sr.ReadLine());
                    string line;
                    DialogData dialogData = new DialogData();
                    for (int i = 0; i < nums; i++)
                    {
                        line = sr.ReadLine();
                        // Example: the lines "Hello\" and "there" become one option, "Hello" +
                        // newline + "there". The loop keeps joining while each newly joined line
                        // also ends in a backslash.
                        while (line.EndsWith("\\"))
                        {
                            line = line.Substring(0, line.Length - 1) + "\n";
                            line += sr.ReadLine();
                        }
                        dialogData.addOption(line);
                    }
                    dialogDatas.Add(dialogData);

                }

                sr.Close();
                fs.Close();
            }
            catch (Exception e)
            {
                Console.WriteLine("ERROR GETTING DIALOG DATAS\n" + e.Message);
                throw;
            }
        }

        /// <summary>
        /// An index outside the list gives null rather than an exception.
        /// </summary>
        public DialogData getDialogData(int index)
        {
            if (index >= 0 && index < dialogDatas.Count)
                return dialogDatas[index];
            else
                return null;
        }

    }
}

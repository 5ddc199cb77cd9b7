/*
 * Lists the two-character-suffixed save files in the user's Documents save folder, then shows and
 * edits one player's name, 26 attribute values and level from the chosen file. GetData reads these
 * at fixed file offsets. btn_save_Click copies everything from file offset 256 into a memory
 * buffer, patches the attributes and level, stores a CRC32 of the buffer at buffer offset 8 and
 * writes the buffer back from offset 256. The attribute boxes att_1 to att_26 and their labels
 * lbl_1 to lbl_26 are found by name through FindName.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.IO;
using System.Text;
using Fesersoft;

namespace PesLegend
{
    /// <summary>
    /// Interaction logic for Window1.xaml
    /// </summary>
    public partial class Window1 : Window
    {
        public Window1() {
            InitializeComponent();

            try {
                lst_save_games.Items.Clear();
                // The "??" in the pattern matches any two characters after the prefix, so each
                // matching slot file is listed.
                string[] files = Directory.GetFiles(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\KONAMI\Pro Evolution Soccer 2009\save", "PES2009_BL??.bin");
                foreach (string s in files) {
                    // The display name starts at the fixed prefix and runs to the end of the path,
                    // so the folder part is dropped.
                    string name = s.Substring(s.IndexOf(@"PES2009_BL"));
                    lst_save_games.Items.Add(new SaveFile { Name = name, Path = s });
                }

                cmb_level.Items.Add(PesLevel.Beginner);
                cmb_level.Items.Add(PesLevel.Ameteur);
                cmb_level.Items.Add(PesLevel.Regular);
                cmb_level.Items.Add(PesLevel.Professional);
                cmb_level.Items.Add(PesLevel.TopPlayer);
            }
            catch {
            }       
        }

        private void MoveForm(object sender, MouseButtonEventArgs e)
        {
            MainWindow.DragMove();
        }

        private void lst_save_games_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            GetData(((SaveFile)lst_save_games.SelectedItem).Path);
        }

        private void GetData(string path) {
            BinaryReader reader = new BinaryReader(File.Open(path, FileMode.Open, FileAccess.Read, FileShare.Read));
            reader.BaseStream.Position = 840676;
            // The 46-byte name field is read as ASCII and cut at the first null byte.
            string name = Encoding.ASCII.GetString(reader.ReadBytes(46)).Split(new char[] { '\0' })[0];
            lbl_name.Content = "Editing >> " + name;
            // Skips the 68 bytes between the name and the first attribute byte.
            reader.ReadBytes(68);
            // The % 128 keeps each shown value in 0 to 127, so a stored 200 is shown as 72.
            for (int i = 1; i < 27; i++) {
                ((TextBox)this.FindName("att_" + i.ToString())).Text = (reader.ReadByte() % 128).ToString();
            }

            // File offset 36677 is the same byte the save writes at buffer offset 36421 (36421 +
            // 256).
            reader.BaseStream.Position = 36677;
            cmb_level.SelectedItem = (PesLevel)reader.ReadByte();
            reader.Close();
        }
        bool nonNumberEntered = false;
        private void att_1_KeyDown(object sender, KeyEventArgs e)
        {
            nonNumberEntered = false;

            // Allows top-row and numpad digits, Backspace and Tab, and flags every other key.
            if ((e.Key < Key.D0 || e.Key > Key.D9) && (e.Key < Key.NumPad0 || e.Key > Key.NumPad9))
            {
                if (e.Key != Key.Back && e.Key != Key.Tab)
                {
                    nonNumberEntered = true;
                }
            }

            // Any Shift combination is flagged except Shift+Tab, so shifted digit keys are blocked
            // too.
            if (e.KeyboardDevice.Modifiers == ModifierKeys.Shift && e.Key != Key.Tab)
            {
                nonNumberEntered = true;
            }

            if (nonNumberEntered == true)
            {
               
                // Marking the event handled stops the key from reaching the text box.
                e.Handled = true;
            }
        }

        public void ColorText(TextBox t) {
            try {
                // Text that does not parse jumps to the empty catch and the colours stay as they
                // were.
                int a = int.Parse(t.Text);
                //75-yellow green 80-yellow 90 pink 95  - red 
                t.Foreground = a < 75 ? Brushes.White : a < 80 ? Brushes.YellowGreen : a < 90 ? Brushes.Yellow : a < 95 ? Brushes.Pink : Brushes.Red;
                // The number after the underscore picks the matching label, so att_7 colours lbl_7
                // the same way, for example yellow for 85.
                int number = int.Parse(t.Name.Split('_')[1]);
                Label l_t = (Label)this.FindName("lbl_" + number.ToString());
                l_t.Foreground = a < 75 ? Brushes.White : a < 80 ? Brushes.YellowGreen : a < 90 ? Brushes.Yellow : a < 95 ? Brushes.Pink : Brushes.Red;

            }
            catch {  
            }
        }

        private void att_1_TextChanged(object sender, TextChangedEventArgs e) {//değişime bağlı olay
            try {//sayiya cevirebilirsen sayið
                int a = int.Parse(((TextBox)sender).Text);
                // Values outside 0 to 99 are replaced with 99, and text that does not parse is
                // cleared.
                if (a < 0 || a > 99) {
                    ((TextBox)sender).Text = "99";
                }
            }
            catch {
                ((TextBox)sender).Text = "";
                ((TextBox)sender).Focus();
            }
            ColorText((TextBox)sender);
            // After two digits, focus moves to the next box; the % 26 wraps att_26 back to att_1
            // (26 % 26 + 1 = 1).
            if (((TextBox)sender).Text.Length > 1) {
                int sayi;

                sayi = (int.Parse(((TextBox)sender).Name.Split('_')[1]) % 26) + 1;
                
                ((TextBox)this.FindName("att_" + sayi.ToString())).Focus();
            }
        }

        private void att_1_GotFocus(object sender, RoutedEventArgs e) {
            ((TextBox)sender).SelectAll();
        }
        private void btn_plus_Click(object sender, RoutedEventArgs e)
        {
            for (int i = 1; i < 27; i++) {
                try {
                    // Boxes whose text does not parse are skipped; the others go up by one and
                    // stop at 99.
                    int a = int.Parse(((TextBox)this.FindName("att_" + i.ToString())).Text) + 1;
                    a = a > 99 ? 99 : a ;
                    ((TextBox)this.FindName("att_" + i.ToString())).Text = a.ToString();
                }
                catch {
                }
            }
        }
        //eksideki
        private void btn_eksi_Click(object sender, RoutedEventArgs e) {//ekrandan tıklama
            for (int i = 1; i < 27; i++)//koşullu dögü
            {
                try {
                    int a = int.Parse(((TextBox)this.FindName("att_" + i.ToString())).Text) - 1;
                    // Each parseable value goes down by one and stops at 0.
                    a = a < 0 ? 0 : a;
                    ((TextBox)this.FindName("att_" + i.ToString())).Text = a.ToString();
                }
                catch {
                }
            }
        }

        private void btn_save_Click(object sender, RoutedEventArgs e) {
            if (lst_save_games.SelectedIndex < 0) {
                return;
            }
            BinaryReader br = null;
            try {
                MemoryStream ms = new MemoryStream();
                BinaryWriter bw = new BinaryWriter(ms);

                // The file is opened for reading and writing, but this reader only reads it and is
                // closed before the file is written.
                br = new BinaryReader(File.Open(((SaveFile)lst_save_games.SelectedItem).Path, FileMode.Open));

                br.BaseStream.Position = 256;
                bw.Write(br.ReadBytes(8));
                br.ReadInt32();
                // Writes four zero bytes at buffer offsets 8 to 11, so the CRC below is computed
                // with its own field set to zero.
                bw.Write(0);
                
                // Copies the rest of the file, so the buffer holds the whole file from offset 256
                // onward.
                bw.Write(br.ReadBytes((int)(br.BaseStream.Length - br.BaseStream.Position)));

                // Buffer offset N is file offset N+256, so 840534 is file offset 840790, the same
                // attribute bytes GetData reads at 840676+46+68.
                // GetData shows only the low seven bits; each byte keeps its stored top bit.
                ms.Seek(840534, SeekOrigin.Begin);
                for (int i = 1; i < 27; i++) {
                    // GetBuffer reads the byte at the current position before the write replaces
                    // it, and each write moves the position on by one; empty text makes
                    // Convert.ToByte throw and ends in "Error".
                    bw.Write((byte)(Convert.ToByte(((TextBox)this.FindName("att_" + i.ToString())).Text) | (ms.GetBuffer()[ms.Position] & 128)));
                }
                // A second copy of the 26 attributes, written the same way.
                ms.Seek(3571810, SeekOrigin.Begin);
                for (int i = 1; i < 27; i++) {
                    bw.Write((byte)(Convert.ToByte(((TextBox)this.FindName("att_" + i.ToString())).Text) | (ms.GetBuffer()[ms.Position] & 128)));
                }
                if (cmb_level.SelectedItem != null) {
                    ms.Seek(36421, SeekOrigin.Begin);
                    bw.Write((byte)((PesLevel)cmb_level.SelectedItem));
                }
                Fesersoft.Hashing.crc32 crc32hesaplayici = new Fesersoft.Hashing.crc32();
                // The CRC covers the whole buffer after the patches, with the checksum field still
                // zero.
                int checkSum = (int)crc32hesaplayici.CRC(ms.ToArray());

                ms.Seek(8, SeekOrigin.Begin);
                bw.Write(checkSum);

                br.Close();
                bw.Close();

                // Only bytes from offset 256 onward are overwritten; the first 256 bytes of the
                // file stay unchanged.
                bw = new BinaryWriter(File.Open(((SaveFile)lst_save_games.SelectedItem).Path, FileMode.Open));
                bw.BaseStream.Position = 256;
                bw.Write(ms.ToArray());
                bw.Close();

                ms.Close();
                MessageBox.Show("Save Complete");
            }
            catch {
                if (br != null) {
                    br.Close();
                }
                MessageBox.Show("Error");
            }
        }

        private void btn_exit_Click(object sender, RoutedEventArgs e) {
            Application.Current.Shutdown();
        }        
    }
}

/*
 * Loads keyboard shortcut items from an XML file into RevitCommand objects, lets the user filter,
 * sort, edit, duplicate, delete and merge them, and writes them all back over the same file. The
 * open, merge, edit and filter handlers share the allCommands list, and ApplyFilters copies the
 * matching subset into displayCommands for display. SetRevitCommandContext recomputes the twin and
 * blocked flags across the whole list before each filter pass and after each captured key.
 * btnOpen_Click must run before saving, since it sets SelectedFile, the path btnSave_Click
 * overwrites. RevitCommand keeps its properties in a dictionary, raises change notifications so
 * bound columns refresh, and scores each shortcut with a difficulty value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Shapes;

using System.Windows.Media;
using System.Collections.ObjectModel;
using System.Xml;
using System.ComponentModel;

namespace RevitCadifier
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Sorts the list by the clicked column: a new column starts ascending, and clicking the
        /// same column again flips the direction. Clicks on the padding header, the filler after
        /// the last column, are ignored. The sort key is the column's DisplayMemberBinding path, or
        /// its header text when the column has no such binding.
        /// </summary>
        private void GridViewColumnHeaderClickedHandler(object sender, RoutedEventArgs e) {
            var headerClicked = e.OriginalSource as GridViewColumnHeader;
            if (headerClicked != null) {
                if (headerClicked.Role != GridViewColumnHeaderRole.Padding) {
                    ListSortDirection direction;
                    if (headerClicked != _lastHeaderClicked) { direction = ListSortDirection.Ascending; }
                    else {
                        if (_lastDirection == ListSortDirection.Ascending) { direction = ListSortDirection.Descending; }
                        else { direction = ListSortDirection.Ascending; }
                    }
                    var columnBinding = headerClicked.Column.DisplayMemberBinding as Binding;
                    var sortBy = columnBinding?.Path.Path ?? headerClicked.Column.Header as string;
                    Sorter(sortBy, direction);
                    if (direction == ListSortDirection.Ascending) {
                        // The arrow template comes from the window resources and matches the
                        // direction just applied.
                        headerClicked.Column.HeaderTemplate = Resources["HeaderTemplateArrowUp"] as DataTemplate;
                    }
                    else {
                        headerClicked.Column.HeaderTemplate = Resources["HeaderTemplateArrowDown"] as DataTemplate;
                    }
                    // Remove arrow from previously sorted header
                    if (_lastHeaderClicked != null && _lastHeaderClicked != headerClicked) {
                        _lastHeaderClicked.Column.HeaderTemplate = null;
                    }
                    // Remembered so the next click on this header toggles the direction rather
                    // than resetting it.
                    _lastHeaderClicked = headerClicked;
                    _lastDirection = direction;
                }
            }
        }

        /// <summary>
        /// Replaces any earlier sort on the default view of the bound collection with a single sort
        /// on the given property name, so sort keys never stack.
        /// </summary>
        private void Sorter(string sortBy, ListSortDirection direction) {
            ICollectionView dataView = CollectionViewSource.GetDefaultView(lstCommands.ItemsSource);
            dataView.SortDescriptions.Clear();
            SortDescription sd = new SortDescription(sortBy, direction);
            dataView.SortDescriptions.Add(sd);
            dataView.Refresh();
        }


        /// <summary>
        /// Every loaded shortcut entry; a command with several shortcuts appears once per shortcut,
        /// each entry sharing its CommandId.
        /// </summary>
        public ObservableCollection<RevitCommand> allCommands { get; set; } = new ObservableCollection<RevitCommand>();
        /// <summary>
        /// The subset of allCommands that passes the current text and path filters, rebuilt by
        /// ApplyFilters.
        /// </summary>
        public ObservableCollection<RevitCommand> displayCommands { get; set; } = new ObservableCollection<RevitCommand>();
        /// <summary>
        /// The two starred entries are pseudo-filters handled by ApplyFilters; after loading, each
        /// distinct trimmed path is added alongside them.
        /// </summary>
        public ObservableCollection<string> PathFilters { get; set; } = new ObservableCollection<string>() { "*ALL*", "*ASSIGNED*" };

        /// <summary>
        /// Set in btnOpen_Click; btnSave_Click writes back to this same file.
        /// </summary>
        string SelectedFile = "";
        /// <summary>
        /// Header and direction of the last sort, used to toggle the direction and to clear the old
        /// arrow.
        /// </summary>
        GridViewColumnHeader _lastHeaderClicked = null;
        ListSortDirection _lastDirection = ListSortDirection.Ascending;

        public MainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Parses the chosen file and replaces allCommands. Each element named ShortcutItem yields
        /// one command per usable shortcut. A Shortcuts value holding '#' is split into keys and
        /// any part ending in '¥' is dropped, so a cadified 'WA#WA¥' reads back as a single 'WA'
        /// entry. A value without '#' that ends in '¥' is skipped entirely, and a missing value
        /// gives a command with no shortcut.
        /// </summary>
        private void btnOpen_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.DefaultExt = "*.xml";
            dlg.Filter = "XML Files (*.xml)|*.xml";
            dlg.Multiselect = false;

            dlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);

            if (dlg.ShowDialog() == true)
            {
                SelectedFile = dlg.FileName;
                allCommands.Clear();
                XmlTextReader xmlReader = new XmlTextReader(SelectedFile);
                // The reader skips DTD content and resolves no external references while parsing.
                xmlReader.DtdProcessing = DtdProcessing.Ignore;
                xmlReader.XmlResolver = null;
                while (xmlReader.Read())
                {
                    if (xmlReader.Name == "ShortcutItem")
                    {
                        string sc = xmlReader.GetAttribute("Shortcuts");
                        if (sc != null && sc.Contains("#"))
                        {
                            // Example: 'E#WA#WA¥' splits into 'E', 'WA' and 'WA¥', and only 'E'
                            // and 'WA' are kept.
                            List<string> keys = sc.Split('#').Where(p => !p.EndsWith(@"¥")).ToList();
                            // Each key becomes its own command with identical name, id, paths and
                            // notes. Newlines in the id become the '&#xA;' character reference,
                            // which getXML writes out unescaped, so the saved attribute still
                            // encodes the newline.
                            foreach (string key in keys)
                                allCommands.Add(new RevitCommand(
                                    xmlReader.GetAttribute("CommandName"),
                                    xmlReader.GetAttribute("CommandId").Replace("\n", "&#xA;"),
                                    xmlReader.GetAttribute("Paths"),
                                    key,
                                    xmlReader.GetAttribute("UserNotes")));
                        }
                        else if (sc == null || !sc.EndsWith(@"¥"))
                            allCommands.Add(new RevitCommand(
                                xmlReader.GetAttribute("CommandName"),
                                xmlReader.GetAttribute("CommandId").Replace("\n", "&#xA;"),
                                xmlReader.GetAttribute("Paths"),
                                sc,
                                xmlReader.GetAttribute("UserNotes")));
                    }
                }
                xmlReader.Close();

                // The two pseudo-filters plus every distinct trimmed path across all commands,
                // sorted together.
                List<string> paths = new List<string>() { "*ALL*", "*ASSIGNED*" };
                foreach (RevitCommand cmd in allCommands)
                {
                    foreach (string path in cmd.Paths)
                        if (!paths.Contains(path.Trim()))
                            paths.Add(path.Trim());
                }

                paths.Sort();
                PathFilters.Clear();
                foreach (string path in paths)
                    PathFilters.Add(path);
                // Setting the selection raises cmbPaths_SelectionChanged when the selection
                // changes, which runs ApplyFilters and fills the visible list.
                cmbPaths.SelectedItem = "*ALL*";

            }
        }


        /// <summary>
        /// Overwrites the opened file with every command in allCommands, whatever the current
        /// filter, inside a Shortcuts root element. Answering Yes exports cadified entries: each
        /// shortcut without '+' is written as 'K#K¥', the form the loaders split back into a single
        /// key.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxResult result = MessageBox.Show("Do you want to avoid inconsistent command input behaviors, " +
                "identify as a keybard or just really like smashing the hell out of the spacebar to execute commands?",
                    "Export Cadified?", MessageBoxButton.YesNo, MessageBoxImage.Question);


            List<string> lines = new List<string>() { @"<Shortcuts>" };
            if (result == MessageBoxResult.Yes)
            {
                foreach (RevitCommand command in allCommands)
                    lines.Add(command.getXML(true));
                MessageBox.Show("May the ¥ is with you...");
            }
            else
            {
                foreach (RevitCommand command in allCommands)
                    lines.Add(command.getXML(false));
                MessageBox.Show("Okay, masochism it'll be...");
            }

            lines.Add("</Shortcuts>");
            // WriteAllLines replaces the file's whole content.
            System.IO.File.WriteAllLines(SelectedFile, lines);
        }


        /// <summary>
        /// Rebuilds displayCommands from allCommands. The filter text is trimmed and compared
        /// case-insensitively against each command's serialized XML line, so it matches names, ids,
        /// sanitized notes, shortcuts and paths alike. Because that line is escaped, a name
        /// containing '&amp;' is matched as '&amp;amp;'. '*ASSIGNED*' also requires a shortcut, and
        /// any other path requires one of the command's trimmed paths to equal it exactly.
        /// </summary>
        private void ApplyFilters()
        {
            // The flags are refreshed first so the entries shown carry current highlighting.
            SetRevitCommandContext();
            displayCommands.Clear();
            // With nothing selected the path is empty, so only commands holding an empty path
            // entry are shown.
            string path = cmbPaths.SelectedItem == null ? "" : cmbPaths.SelectedItem.ToString();
            foreach (RevitCommand command in allCommands)
            {
                if (path == "*ALL*")
                {
                    if (command.getXML(false).ToUpper().Contains(tbxFilter.Text.Trim().ToUpper()))
                        displayCommands.Add(command);
                }
                else if (path == "*ASSIGNED*")
                {
                    if (command.getXML(false).ToUpper().Contains(tbxFilter.Text.Trim().ToUpper())
                         && command.Shortcuts != "")
                        displayCommands.Add(command);
                }
                else if (command.getXML(false).ToUpper().Contains(tbxFilter.Text.Trim().ToUpper())
                    && command.Paths.Any(p => p.Trim() == path))
                {
                    displayCommands.Add(command);
                }
            }
            // The selection is cleared because the previously selected item may no longer be
            // listed.
            lstCommands.SelectedIndex = -1;
        }

        private void cmbPaths_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ApplyFilters();
        }

        private void tbxFilter_TextChanged(object sender, TextChangedEventArgs e)
        {
            ApplyFilters();
        }

        /// <summary>
        /// Recomputes HasTwin and IsBlocked for every command by comparing its shortcut with every
        /// other command's, an n-squared scan. A command with the same shortcut as another is a
        /// twin. One whose shortcut is a strict prefix of another non-empty shortcut is blocked:
        /// 'W' is blocked by 'WA', while 'WA' is not. Commands with no shortcut keep both flags
        /// false.
        /// </summary>
        private void SetRevitCommandContext()
        {
            for (int i = 0; i < allCommands.Count; i++)
            {
                RevitCommand command = allCommands[i];
                command.HasTwin = false;
                command.IsBlocked = false;
                if (command.Shortcuts != "")
                {
                    for (int x = 0; x < allCommands.Count; x++)
                    {
                        if (x != i)
                        {
                            string other = allCommands[x].Shortcuts;
                            if (other == command.Shortcuts) command.HasTwin = true;
                            else if (other != "" && other.StartsWith(command.Shortcuts)) command.IsBlocked = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the shortcut of the bound command from key presses in the assignment box. While
        /// Ctrl, Alt or Shift is held, the shortcut is replaced by the modifier prefix alone, such
        /// as 'Ctrl+Shift+', and the pressed key is not added. A key pressed with no modifier down
        /// is appended, so releasing Ctrl and then pressing A gives 'Ctrl+A'. Escape or Return
        /// clears the shortcut.
        /// </summary>
        private void tbxAssignment_KeyDown(object sender, KeyEventArgs e)
        {
            RevitCommand command = tbxAssignment.DataContext as RevitCommand;
            string modifiers = "";
            bool ctrl = e.KeyboardDevice.IsKeyDown(Key.LeftCtrl) || e.KeyboardDevice.IsKeyDown(Key.RightCtrl);
            bool alt = e.KeyboardDevice.IsKeyDown(Key.LeftAlt) || e.KeyboardDevice.IsKeyDown(Key.RightAlt);
            bool shift = e.KeyboardDevice.IsKeyDown(Key.LeftShift) || e.KeyboardDevice.IsKeyDown(Key.RightShift);

            // The modifiers are always written in the order Ctrl, Alt, Shift, whatever order they
            // were pressed in, so equal combinations compare equal in SetRevitCommandContext.
            if (ctrl) modifiers += "Ctrl+";
            if (alt) modifiers += "Alt+";
            if (shift) modifiers += "Shift+";

            if (modifiers != "") command.Shortcuts = modifiers;
            else
            {
                // Maps key names to shortcut text. Names starting with 'Num' keep their last
                // character, so NumPad7 gives '7'. F keys become 'Fn' plus their number, so F5
                // gives 'Fn5'. Digit keys drop the leading 'D', so D3 gives '3'. OEM and
                // numeric-pad operator keys give their symbol, the pad plus key only turns null
                // into empty, and single-letter names are appended as they are. Keys not listed,
                // such as Tab, change nothing.
                string key = e.Key.ToString();

                if (key == Key.Escape.ToString() || key == Key.Return.ToString())
                    command.Shortcuts = "";
                else if (key.StartsWith("Num"))
                    command.Shortcuts += key.Last();
                else if (key.StartsWith("F") && char.IsDigit(key.Last()))
                    command.Shortcuts += "Fn" + key.Substring(1);
                else if (key.StartsWith("D") && char.IsDigit(key.Last()))
                    command.Shortcuts += key.Substring(1);
                else if (key == "OemPlus") command.Shortcuts += "=";
                else if (key == "OemMinus") command.Shortcuts += "-";
                else if (key == "Oem3") command.Shortcuts += "`";
                else if (key == "OemOpenBrackets") command.Shortcuts += "[";
                else if (key == "Oem5") command.Shortcuts += @"\";
                else if (key == "Oem1") command.Shortcuts += ";";
                else if (key == "OemQuotes") command.Shortcuts += "'";
                else if (key == "OemComma") command.Shortcuts += ",";
                else if (key == "OemPeriod") command.Shortcuts += ".";
                else if (key == "OemQuestion") command.Shortcuts += "/";
                else if (key == Key.Add.ToString()) command.Shortcuts = command.Shortcuts ?? "";
                else if (key == Key.Subtract.ToString()) command.Shortcuts += "-";
                else if (key == Key.Multiply.ToString()) command.Shortcuts += "*";
                else if (key == Key.Divide.ToString()) command.Shortcuts += "/";
                else if (key == Key.Decimal.ToString()) command.Shortcuts += ".";
                else if (key.Length == 1) command.Shortcuts += key;
            }

            // The flags are refreshed so twin and blocked highlighting follows the edit; the
            // visible list is not refiltered.
            SetRevitCommandContext();
        }

        /// <summary>
        /// Inserts the copy at the original's index, so it sits just before the original and shares
        /// its CommandId.
        /// </summary>
        private void btnDuplicate_Click(object sender, RoutedEventArgs e)
        {
            RevitCommand command = (RevitCommand)(sender as Button).DataContext;
            allCommands.Insert(allCommands.IndexOf(command), command.Duplicate());
            ApplyFilters();
        }

        /// <summary>
        /// An entry is removed only when another entry shares its CommandId. The last entry for a
        /// command is kept and just cleared of its shortcut and notes, so each CommandId keeps at
        /// least one entry in the saved file.
        /// </summary>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            RevitCommand command = (RevitCommand)(sender as Button).DataContext;
            List<RevitCommand> twins = allCommands.Where(p => p.CommandId == command.CommandId).ToList();
            if (twins.Count == 1)
            {
                command.Shortcuts = "";
                command.UserNotes = "";
            }
            else {
                allCommands.Remove(command);
            }
            ApplyFilters();
        }

        /// <summary>
        /// Adds entries from a second file without removing any. The file is parsed exactly as in
        /// btnOpen_Click, though this dialog sets no file-type filter. SelectedFile is not changed,
        /// so saving still writes to the file opened first.
        /// </summary>
        private void btnMerge_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.DefaultExt = "*.xml";
            dlg.Multiselect = false;

            dlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);

            if (dlg.ShowDialog() == true)
            {
                List<RevitCommand> imported = new List<RevitCommand>();
                XmlTextReader xmlReader = new XmlTextReader(dlg.FileName);
                xmlReader.DtdProcessing = DtdProcessing.Ignore;
                xmlReader.XmlResolver = null;
                while (xmlReader.Read())
                {
                    if (xmlReader.Name == "ShortcutItem")
                    {
                        string sc = xmlReader.GetAttribute("Shortcuts");
                        if (sc != null && sc.Contains("#"))
                        {
                            List<string> keys = sc.Split('#').Where(p => !p.EndsWith(@"¥")).ToList();
                            foreach (string key in keys)
                                imported.Add(new RevitCommand(
                                    xmlReader.GetAttribute("CommandName"),
                                    xmlReader.GetAttribute("CommandId").Replace("\n", "&#xA;"),
                                    xmlReader.GetAttribute("Paths"),
                                    key,
                                    xmlReader.GetAttribute("UserNotes")));
                        }
                        else if (sc == null || !sc.EndsWith(@"¥"))
                            imported.Add(new RevitCommand(
                                xmlReader.GetAttribute("CommandName"),
                                xmlReader.GetAttribute("CommandId").Replace("\n", "&#xA;"),
                                xmlReader.GetAttribute("Paths"),
                                sc,
                                xmlReader.GetAttribute("UserNotes")));
                    }
                }
                xmlReader.Close();


                // First pass: each command whose CommandId is absent from the current list is
                // added with all its entries, including those without a shortcut.
                List<RevitCommand> existing = allCommands.ToList();
                var newCommands = imported.Where(p => existing.Find(q => q.CommandId == p.CommandId) == null).ToList();
                foreach (RevitCommand cmd in newCommands)
                {
                    allCommands.Add(cmd);
                    existing.Add(cmd);
                }

                // Second pass: an imported entry with a shortcut is added when no known entry has
                // both that shortcut and its CommandId. Entries added in the first pass are
                // already in existing, so they match themselves and are not added twice. Example:
                // with Wall on 'WA', importing Wall on 'WA' and 'WW' adds only the 'WW' entry.
                imported = imported.Where(p => p.Shortcuts != "").ToList();
                foreach (RevitCommand cmd in imported)
                {
                    var sameShortcut = existing.Where(p => p.Shortcuts == cmd.Shortcuts).ToList();
                    if (sameShortcut.Find(p => p.CommandId == cmd.CommandId) == null)
                    {
                        existing.Add(cmd);
                        allCommands.Add(cmd);
                    }
                }

                // The path filters are rebuilt from the merged list, as after opening.
                List<string> paths = new List<string>() { "*ALL*", "*ASSIGNED*" };
                foreach (RevitCommand cmd in allCommands)
                {
                    foreach (string path in cmd.Paths)
                        if (!paths.Contains(path.Trim()))
                            paths.Add(path.Trim());
                }

                paths.Sort();
                PathFilters.Clear();
                foreach (string path in paths)
                    PathFilters.Add(path);
                cmbPaths.SelectedItem = "*ALL*";
            }

        }
    }

    /// <summary>
    /// One shortcut entry of a command, as shown in the list. Property values live in the Values
    /// dictionary keyed by property name, and each setter raises PropertyChanged with that key so
    /// bindings refresh.
    /// </summary>
    public class RevitCommand : INotifyPropertyChanged
    {
        Dictionary<string, object> _vals = new Dictionary<string, object>();
        public Dictionary<string, object> Values
        {
            get { return _vals; }
            set { _vals = value; NotifyPropertyChanged("Values"); }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        void NotifyPropertyChanged(string propertyName = "")
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Returns def when the key is missing or holds null, and stores def first when the key is
        /// missing. A null Shortcuts value passed to the constructor therefore reads back as ''.
        /// </summary>
        public object FindValue(string key, object def)
        {
            if (!Values.ContainsKey(key))
                Values.Add(key, def);
            return (Values[key] == null) ? def : Values[key];
        }
        /// <summary>
        /// The key doubles as the property name in the notification, so keys must match property
        /// names for bindings to update.
        /// </summary>
        public void ApplyValue(string key, object val)
        {
            if (!Values.ContainsKey(key))
            {
                Values.Add(key, null);
            }

            Values[key] = val;
            NotifyPropertyChanged(key);
        }

        public string CommandName
        {
            get { return FindValue("CommandName", "NA").ToString(); }
            set { ApplyValue("CommandName", value); }
        }

        public string CommandId
        {
            get { return FindValue("CommandId", "NA").ToString(); }
            set { ApplyValue("CommandId", value); }
        }

        public string UserNotes
        {
            get { return FindValue("UserNotes", "").ToString(); }
            set { ApplyValue("UserNotes", value); }
        }

        /// <summary>
        /// Setting a shortcut also signals Weight and Display and recomputes Difficulty, keeping
        /// the derived values in step.
        /// </summary>
        public string Shortcuts
        {
            get { return FindValue("Shortcuts", "").ToString(); }
            set { ApplyValue("Shortcuts", value); NotifyPropertyChanged("Weight"); NotifyPropertyChanged("Display"); solveDifficultyFactor(); }
        }

        /// <summary>
        /// Set by SetRevitCommandContext; drives Weight.
        /// </summary>
        public bool IsBlocked
        {
            get { return (bool)FindValue("IsBlocked", false); }
            set { ApplyValue("IsBlocked", value); NotifyPropertyChanged("Weight"); NotifyPropertyChanged("Display"); }
        }

        /// <summary>
        /// Set by SetRevitCommandContext; drives Display.
        /// </summary>
        public bool HasTwin
        {
            get { return (bool)FindValue("HasTwin", false); }
            set { ApplyValue("HasTwin", value); NotifyPropertyChanged("Weight"); NotifyPropertyChanged("Display"); }
        }

        /// <summary>
        /// -1 when there is no shortcut; otherwise the score from solveDifficultyFactor.
        /// </summary>
        public double Difficulty
        {
            get { return (double)FindValue("Difficulty", -1.0); }
            set { ApplyValue("Difficulty", value); }
        }

        /// <summary>
        /// The entries come from splitting on ';' and are not trimmed; callers trim them when
        /// comparing.
        /// </summary>
        public List<string> Paths { get; set; }
        
        /// <summary>
        /// Bold marks a shortcut that is a prefix of another.
        /// </summary>
        public System.Windows.FontWeight Weight
        {
            get { return (this.IsBlocked) ? FontWeights.Bold : FontWeights.Normal; }
        }

        /// <summary>
        /// Orange marks a shortcut shared with another entry.
        /// </summary>
        public System.Windows.Media.Brush Display
        {
            get { return (this.HasTwin) ? System.Windows.Media.Brushes.Orange : System.Windows.Media.Brushes.Black; }
        }

        public string Tip
        {
            get { return string.Join(Environment.NewLine, Paths); }
        }

        /// <summary>
        /// Key tiers read by getCharValue: tier 0 here, then tiers 1, 2 and 3 in the next arrays,
        /// and any key in none of them counts as 3. KeyValues2 and KeyValues3 also hold modifier
        /// and function-key names, which solveDifficultyFactor scores as whole parts.
        /// </summary>
        string[] KeyValues0 = new string[] { "A", "S", "D", "F" };

        string[] KeyValues1 = new string[] { "W", "E", "R", "T", "G", "X", "C", "V" };

        string[] KeyValues2 = new string[] { "Q", "Z", "B", "H", "Y", "`", "1", "2", "3", "Fn1", "Fn2", "Fn3", "Fn4", "Fn5", "Ctrl", "Shift" };

        string[] KeyValues3 = new string[] { "Fn6", "Fn7", "Fn8", "Fn9", "Fn10", "Fn11", "Fn12", "Alt" };

        /// <summary>
        /// Stores -1 for a blank shortcut. Otherwise, parts split on '+' that are modifier or
        /// function names add their tier, and the rest is scored character by character. The first
        /// character adds its tier and a repeated character adds nothing. Two different tier-0
        /// characters add nothing, equal nonzero tiers add 1, and a rise adds the tier difference.
        /// A fall of one tier adds the lower tier, while a fall of two or more adds the higher. The
        /// sum is multiplied by half the length counter and rounded to one decimal.
        /// </summary>
        private void solveDifficultyFactor()
        {
            if (this.Shortcuts.Trim() == "") this.Difficulty = -1;
            else
            {
                string[] keys = this.Shortcuts.Split('+');
                double charSum = 0;
                double sentLength = 0;
                List<string> singleKeys = new List<string>();

                // Each named modifier or function key adds its tier and counts toward the length,
                // and more than one other part adds a flat 50. Example 'Ctrl+A': Ctrl adds 2 with
                // length 1, then A adds 0 and raises the length to 2, giving 2 x 1 = 2.0.
                if (keys.Length > 1)
                {
                    List<string> keyValues = new List<string>();

                    foreach (string key in keys)
                    {
                        if (KeyValues2.Contains(key)) charSum += 2;
                        else if (KeyValues3.Contains(key)) charSum += 3;
                        else keyValues.Add(key);
                    }

                    if (keyValues.Count > 1) charSum += 50;
                    sentLength = keys.Length - keyValues.Count;
                    foreach (string key in keyValues)
                        singleKeys.AddRange(key.ToCharArray().Select(c => c.ToString()));
                }
                else if (KeyValues2.Contains(keys[0]) || KeyValues3.Contains(keys[0]))
                {
                    // A lone modifier or function key scores its tier with a length of 2, so 'Fn5'
                    // gives 2 x 1 = 2.0.
                    charSum = getCharValue(keys[0]);
                    sentLength = 2;
                }
                else
                {
                    singleKeys.AddRange(keys[0].ToCharArray().Select(c => c.ToString()));
                }

                // Example 'QA': Q adds tier 2, then A falls two tiers so Q's 2 is added again,
                // giving 4 x (2 x 0.5) = 4.0. For 'WA' the fall is one tier, so A's 0 is added and
                // the result is 1.0.
                for (int i = 0; i < singleKeys.Count; i++)
                {
                    sentLength++;

                    string PrevChar = (i == 0) ? "" : singleKeys[i - 1];
                    string CurrChar = singleKeys[i];
                    int PrevCharVal = getCharValue(PrevChar);
                    int CurrCharVal = getCharValue(CurrChar);
                    
                    if (PrevChar == "") charSum += CurrCharVal;
                    else if (PrevChar == CurrChar) charSum += 0;
                    else
                    {
                        if (PrevCharVal == CurrCharVal && CurrCharVal == 0) charSum += 0;
                        else if (PrevCharVal == CurrCharVal) charSum += 1;
                        
                        if (PrevCharVal < CurrCharVal) {
                            charSum += CurrCharVal - PrevCharVal;
                        } else if (CurrCharVal < PrevCharVal) {
                            charSum += ((PrevCharVal - (CurrCharVal+1) > 0) ? PrevCharVal : CurrCharVal);
                        }
                    }
                }

                sentLength *= 0.5;
                this.Difficulty = Math.Round(charSum * sentLength,1);
            }
        }
        
        /// <summary>
        /// The empty string, used when there is no previous character, is tier 0.
        /// </summary>
        private int getCharValue(string chr)
        {
            if (chr == "") return 0;
            else if (KeyValues0.Contains(chr)) return 0;
            else if (KeyValues1.Contains(chr)) return 1;
            else if (KeyValues2.Contains(chr)) return 2;
            else return 3;
        }


        /// <summary>
        /// Paths are split on ';', and null gives an empty list. Both flags stay false until
        /// SetRevitCommandContext runs.
        /// </summary>
        public RevitCommand(string name, string id, string paths, string keys, string notes)
        {
            this.CommandName = name;
            this.CommandId = id;
            this.Shortcuts = keys;
            this.UserNotes = notes;
            this.IsBlocked = false;
            this.HasTwin = false;
            this.Paths = (paths == null) ? new List<string>() : paths.Split(';').ToList();
            solveDifficultyFactor();
        }

        /// <summary>
        /// Flags start false, and Paths becomes a separate list rebuilt from the joined text.
        /// </summary>
        public RevitCommand Duplicate()
        {
            return new RevitCommand(CommandName, CommandId, String.Join(";", Paths), Shortcuts, UserNotes);
        }

        /// <summary>
        /// Keeps only letters, digits and spaces, so notes carry no quotes, angle brackets or
        /// ampersands into the attribute; other characters are lost on save.
        /// </summary>
        public string getSafeNotes()
        {
            StringBuilder builder = new StringBuilder();
            foreach (char c in UserNotes.ToCharArray())
            {
                if (char.IsLetterOrDigit(c) || c == ' ') builder.Append(c);
            }
            return builder.ToString();
        }

        /// <summary>
        /// Builds one self-closing ShortcutItem line, leaving out the Shortcuts attribute when
        /// there is no shortcut. When cadified, a shortcut without '+' is written as 'K#K¥', so
        /// 'WA' becomes 'WA#WA¥', while combinations keep their plain form.
        /// </summary>
        public string getXML(bool cadified)
        {
            string cmd_xml = "CommandName=\"" + CommandName + "\"";
            string note_xml = "UserNotes=\"" + getSafeNotes() + "\"";
            string shrt_xml = "Shortcuts=\"" + ((cadified && !Shortcuts.Contains("+")) ? Shortcuts + "#" + Shortcuts + @"¥" : Shortcuts) + "\"";
            string id_xml = "CommandId=\"" + CommandId + "\"";
            string path_xml = "Paths=\"" + String.Join(";", Paths) + "\"";
            // Ampersands are escaped before angle brackets so the '&' in the new entities is not
            // escaped again. CommandId is written unescaped, which keeps the '&#xA;' placed there
            // on load intact.
            cmd_xml = cmd_xml.Replace("&", "&amp;").Replace(">", "&gt;").Replace("<", "&lt;");
            path_xml = path_xml.Replace("&", "&amp;").Replace(">", "&gt;").Replace("<", "&lt;");

            return "  <ShortcutItem " + cmd_xml + " " + note_xml + " " + (Shortcuts == "" ? "" : shrt_xml + " ") + id_xml + " " + path_xml + " />";
        }
    }


}

/*
 * Unit tests for RevitCommand: assigning Shortcuts must recompute Difficulty, getXML must escape
 * and filter fields into one ShortcutItem element, and Duplicate must return a distinct object
 * with equal values.
 */
using RevitCadifier;
using Xunit;

namespace RevitCadifier.Tests
{
    // Only what needs no WPF at run time: never Weight or Display.
    public class RevitCommandTests
    {
        [Fact]
        public void SettingShortcutsRecomputesDifficulty()
        {
            // With an empty shortcut string the difficulty starts at -1, the same value the last
            // assertion expects after Shortcuts is cleared again.
            RevitCommand command = new RevitCommand("Wall", "ID_OBJECTS_WALL", null, "", null);
            Assert.Equal(-1.0, command.Difficulty);

            command.Shortcuts = "AW";
            Assert.Equal(1.0, command.Difficulty);
            command.Shortcuts = "QA";
            Assert.Equal(4.0, command.Difficulty);
            command.Shortcuts = "Ctrl+S";
            Assert.Equal(2.0, command.Difficulty);
            command.Shortcuts = "";
            Assert.Equal(-1.0, command.Difficulty);
        }

        [Fact]
        public void GetXmlWritesPlainAndCadified()
        {
            // The name holds XML-special characters and the notes hold punctuation, so the
            // expected line shows entity escaping and notes reduced from "note: a-b!" to "note
            // ab".
            RevitCommand command = new RevitCommand("Save & Load <All>", "ID_SAVE", "File>Save; Architecture>Build", "WA", "note: a-b!");

            Assert.Equal("  <ShortcutItem CommandName=\"Save &amp; Load &lt;All&gt;\" UserNotes=\"note ab\" Shortcuts=\"WA\" "
                + "CommandId=\"ID_SAVE\" Paths=\"File&gt;Save; Architecture&gt;Build\" />", command.getXML(false));
            // Only the true flag changes the Shortcuts attribute here; a Ctrl+S chord comes back
            // unchanged and an empty value drops the attribute entirely.
            Assert.Contains(" Shortcuts=\"WA#WA¥\" ", command.getXML(true));

            command.Shortcuts = "Ctrl+S";
            Assert.Contains(" Shortcuts=\"Ctrl+S\" ", command.getXML(true));

            command.Shortcuts = "";
            Assert.DoesNotContain("Shortcuts=", command.getXML(true));
        }

        [Fact]
        public void DuplicateCopiesTheRow()
        {
            RevitCommand command = new RevitCommand("Wall", "ID_OBJECTS_WALL", "Architecture>Build; Structure>Structure", "WA", "walls");
            RevitCommand copy = command.Duplicate();

            Assert.NotSame(command, copy);
            Assert.Equal(command.CommandName, copy.CommandName);
            Assert.Equal(command.CommandId, copy.CommandId);
            Assert.Equal(command.Paths, copy.Paths);
            Assert.Equal(command.Shortcuts, copy.Shortcuts);
            Assert.Equal(command.UserNotes, copy.UserNotes);
        }
    }
}

/*
 * Exercises PEProject and Entry against the fixture executable: string analysis of the .rdata
 * section, decoding an entry's bytes under each EntrySpecification, reading entries from XML,
 * exporting a dictionary, and the save, reopen and build cycle. Tests that write to a PE file work
 * on a copy from Fixture.Copy or a Fixture.TempPath, so the shared fixture stays untouched. Those
 * files are deleted at the end or checked to be absent. Every PEProject is opened in a using
 * block, so it is disposed before its file is deleted, reopened or built from.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using PETranslator.ResWrapper;
using Xunit;

namespace PETranslator.Tests
{
    public class ProjectTests
    {
        /// <summary>
        /// Returns the one entry whose decoded SourceText equals text, and Single fails the test
        /// when there is no such entry or more than one. Decoding an entry can throw
        /// DecoderFallbackException, as StrictDecodingRejectsInvalidBytes shows, so such entries
        /// count as non-matching instead of aborting the search.
        /// </summary>
        static Entry Find(List<Entry> entries, string text)
        {
            return entries.Single(e => { try { return e.SourceText == text; } catch (DecoderFallbackException) { return false; } });
        }

        [Fact]
        public void AnalysingRdataFindsTheCodeStrings()
        {
            using (PEProject prj = new PEProject(Fixture.PathOf(Fixture.Exe)))
            {
                // AnalyseSection scans the named section and returns candidate entries, and each
                // of the two fixture strings must appear exactly once among them.
                List<Entry> entries = prj.AnalyseSection(".rdata");
                Entry welcome = Find(entries, "Welcome to the fixture");
                Assert.Equal(EntrySpecification.Ansi, welcome.Spec);
                // The analysed Ansi entry must end with at least one null byte.
                Assert.True(welcome.GetEndNullBytesCount() >= 1);
                Find(entries, "Goodbye and thanks");
            }
        }

        [Fact]
        public void EntrySourceTextFollowsEachSpec()
        {
            string copy = Fixture.Copy(Fixture.Exe);
            using (FileStream fs = new FileStream(copy, FileMode.Open))
            {
                // Overwrites four slots eight bytes apart, starting at 0x23A0 in the copy: Ansi
                // "abc", UTF-16 "ab", a byte-prefixed "xyz" and a word-prefixed "xyz", each
                // checked below.
                fs.Seek(0x23A0, SeekOrigin.Begin);
                byte[] data = { 0x61, 0x62, 0x63, 0, 0, 0, 0, 0, 0x61, 0, 0x62, 0, 0, 0, 0, 0, 3, 0x78, 0x79, 0x7A, 0, 0, 0, 0, 3, 0, 0x78, 0x79, 0x7A };
                fs.Write(data, 0, data.Length);
            }
            using (PEProject prj = new PEProject(copy))
            {
                // Builds a throwaway Entry for the given range, spec and code page and returns its
                // decoded text.
                Func<long, int, EntrySpecification, int, string> text = (offset, size, spec, cp) =>
                    new Entry(prj) { Offset = offset, Size = size, Spec = spec, SourceCodePage = cp }.SourceText;
                Assert.Equal("abc", text(0x23A0, 8, EntrySpecification.Ansi, 1252));
                // Code page 1200 is UTF-16LE, so 61 00 62 00 decodes to "ab" and the zero padding
                // ends the text.
                Assert.Equal("ab", text(0x23A8, 8, EntrySpecification.WordZeroFinal, 1200));
                // The first byte, 3, is the length, and the three bytes after it give "xyz".
                Assert.Equal("xyz", text(0x23B0, 8, EntrySpecification.ByteSizePrefix, 1252));
                // The prefix here is a 16-bit word, 03 00, so a size of 5 covers two prefix bytes
                // plus three characters.
                Assert.Equal("xyz", text(0x23B8, 5, EntrySpecification.WordSizePrefix, 1252));
                // With size 3 only one byte follows the prefix, so the text is cut to "x" even
                // though the prefix says 3.
                Assert.Equal("x", text(0x23B8, 3, EntrySpecification.WordSizePrefix, 1252));
                // The Ansi length counts "abc" without a terminator, and the Unicode length counts
                // bytes, two per character of "ab".
                Assert.Equal(3, prj.GetAnsiStringLength(0x23A0));
                Assert.Equal(4, prj.GetUnicodeStringLength(0x23A8));
            }
            File.Delete(copy);
        }

        [Fact]
        public void EntriesAreReadFromXmlOneAfterAnother()
        {
            // Two sibling entries, the first with a text child and the second empty; ReadXml has
            // to leave the reader on the next entry, or second would read the first one again.
            XmlReader reader = XmlReader.Create(new StringReader("<section><entry offset='16' size='4'><text>a</text></entry><entry offset='32' size='2'/></section>"));
            reader.ReadToDescendant("entry");
            // Reading XML needs no project, so both entries are built with a null owner.
            Entry first = new Entry(null), second = new Entry(null);
            first.ReadXml(reader);
            second.ReadXml(reader);
            Assert.Equal("a", first.TargetText);
            Assert.Equal(new long[] { 32, 2 }, new long[] { second.Offset, second.Size });
        }

        [Fact]
        public void StrictDecodingRejectsInvalidBytes()
        {
            using (PEProject prj = new PEProject(Fixture.PathOf(Fixture.Exe)))
            {
                // The DOS stub's 0x90-0xFF bytes are not valid UTF-8.
                Assert.ThrowsAny<DecoderFallbackException>(() => prj.GetText(0, 64, 65001));
            }
        }

        [Fact]
        public void DictionaryMapsATextSavedUnderTwoTranslationsToNull()
        {
            using (PEProject prj = new PEProject(Fixture.PathOf(Fixture.Exe)))
            {
                List<Entry> entries = prj.AnalyseSection(".rdata");
                Entry welcome = Find(entries, "Welcome to the fixture");
                Entry goodbye = Find(entries, "Goodbye and thanks");
                // twin covers the same bytes as welcome, so it has the same source text but a
                // different translation.
                Entry twin = new Entry(prj) { Offset = welcome.Offset, Size = welcome.Size, TargetText = "欢迎光临" };
                welcome.TargetText = "欢迎";
                goodbye.TargetText = "再见";
                MemoryStream ms = new MemoryStream();
                Entry.SaveDictionary(new List<Entry> { welcome, goodbye, twin }, ms);
                // The dictionary is read from a fresh stream over the saved bytes, so reading
                // starts at position 0.
                Dictionary dict = Entry.GetDictionary(new MemoryStream(ms.ToArray()));
                Assert.Equal("再见", dict["Goodbye and thanks"]);
                Assert.True(dict.ContainsKey("Welcome to the fixture"));
                // A source text saved with two different translations stays in the dictionary as a
                // key but maps to null.
                Assert.Null(dict["Welcome to the fixture"]);
            }
        }

        [Fact]
        public void SavedProjectReopensAndBuildsTheTranslatedFile()
        {
            string pep = Fixture.TempPath(".pep"), output = Fixture.TempPath(".exe");
            Entry goodbye;
            using (PEProject prj = new PEProject(Fixture.PathOf(Fixture.Exe)))
            {
                // The string table, menu and dialog are edited through their wrappers'
                // pending-text members, and Dirty is set on each wrapper after its edit.
                var table = Fixture.Lang(prj.PEFile, TypeDirectoryTypes.String, 1);
                ((StringTableItemWrapper)table.DataWrapper)[2, false] = "打开文件";
                table.DataWrapper.Dirty = true;
                var menu = Fixture.Lang(prj.PEFile, TypeDirectoryTypes.Menu, 100);
                ((MenuTemplateHeader)menu.DataWrapper).Menus[1].SubMenus[0].NewText = "关于(&A)";
                menu.DataWrapper.Dirty = true;
                var dialog = Fixture.Lang(prj.PEFile, TypeDirectoryTypes.Dialog, 201);
                ((DialogTemplateExt)dialog.DataWrapper).NewTitle = "选项";
                dialog.DataWrapper.Dirty = true;
                var l2 = prj.PEFile.GetTypeDirectory(TypeDirectoryTypes.Bitmap).GetL2IdDir(300);
                // Queues a copy of bitmap 300 from language 1033 to language 0x804; the action
                // must survive the save and is checked after reopening.
                prj.AddAction(new PreCopyResourceAction(prj.PEFile.GetTypeDirectory(TypeDirectoryTypes.Bitmap), l2, 1033, 0x804));
                goodbye = Find(prj.AnalyseSection(".rdata"), "Goodbye and thanks");
                goodbye.TargetText = "再见";
                prj.Save(pep);
            }
            // The reopened project must restore the pending texts, the extra bitmap language and
            // the .rdata translation.
            using (PEProject prj = PEProject.Open(pep))
            {
                Assert.Equal("打开文件", Fixture.Wrapper<StringTableItemWrapper>(prj.PEFile, TypeDirectoryTypes.String, 1)[2, false]);
                Assert.Equal("关于(&A)", Fixture.Wrapper<MenuTemplateHeader>(prj.PEFile, TypeDirectoryTypes.Menu, 100).Menus[1].SubMenus[0].NewText);
                Assert.Equal("选项", Fixture.Wrapper<DialogTemplateExt>(prj.PEFile, TypeDirectoryTypes.Dialog, 201).NewTitle);
                Assert.Equal(new uint[] { 1033, 0x804 }, prj.PEFile.GetTypeDirectory(TypeDirectoryTypes.Bitmap).GetL2IdDir(300).Languages.Select(l => l.LangId));
                Assert.Equal("再见", Find(prj.Sections[".rdata"], "Goodbye and thanks").TargetText);
                // After Build the edits are the resources' actual text: the string table reads
                // them through index true, and the menu and dialog through Text and Title.
                prj.Build(output);
            }
            using (PEProject result = new PEProject(output))
            {
                Assert.Equal("打开文件", Fixture.Wrapper<StringTableItemWrapper>(result.PEFile, TypeDirectoryTypes.String, 1)[2, true]);
                Assert.Equal("关于(&A)", Fixture.Wrapper<MenuTemplateHeader>(result.PEFile, TypeDirectoryTypes.Menu, 100).Menus[1].SubMenus[0].Text);
                Assert.Equal("选项", Fixture.Wrapper<DialogTemplateExt>(result.PEFile, TypeDirectoryTypes.Dialog, 201).Title);
                Assert.NotNull(result.PEFile.GetTypeDirectory(TypeDirectoryTypes.Bitmap).GetL2IdDir(300).GetLanguage(0x804).DataWrapper as BitmapWrapper);
                // An entry at the same place in the built file, decoded with the target code page,
                // shows that the translation was written over the original bytes.
                Entry translated = new Entry(result) { Offset = goodbye.Offset, Size = goodbye.Size, SourceCodePage = Entry.DefaultTargetCodePage };
                Assert.Equal("再见", translated.SourceText);
            }
            File.Delete(pep);
            File.Delete(output);
        }

        [Fact]
        public void TooLongTranslationIsRefusedAndLeavesNoFile()
        {
            string output = Fixture.TempPath(".exe");
            using (PEProject prj = new PEProject(Fixture.PathOf(Fixture.Exe)))
            {
                Entry entry = Find(prj.AnalyseSection(".rdata"), "Goodbye and thanks");
                // A translation of Size characters is too long for the entry, so Build throws, and
                // its message names the entry's offset as eight hex digits.
                entry.TargetText = new string('x', entry.Size);
                var ex = Assert.Throws<InvalidOperationException>(() => prj.Build(output));
                Assert.Contains(entry.Offset.ToString("X8"), ex.Message);
            }
            // The failed build must not leave a partial output file.
            Assert.False(File.Exists(output));
        }

        [Fact]
        public void ChangedPEFileUnderAProjectIsReported()
        {
            string copy = Fixture.Copy(Fixture.Exe), pep = Fixture.TempPath(".pep");
            using (PEProject prj = new PEProject(copy))
                prj.Save(pep);
            // Appending bytes changes the PE file after the project was saved, and Open reports
            // the change with InvalidDataException.
            File.AppendAllText(copy, "changed");
            Assert.Throws<InvalidDataException>(() => PEProject.Open(pep));
            File.Delete(copy);
            File.Delete(pep);
        }
    }
}

/*
 * Reads each resource kind in the fixture executable through its wrapper and checks the parsed
 * values. Where a round trip is asserted, it also checks that GetData reproduces SourceData byte
 * for byte. Later tests edit wrappers and write them out: a hand-built DIALOG, a DlgInit edit, a
 * language copy of RCData, and MergeResources into copies of three fixture builds. xUnit creates a
 * new instance for each test, so each test gets its own PEFile in pe and Dispose closes it
 * afterwards, and edits made in one test do not carry into another.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using PETranslator.Resource;
using PETranslator.ResWrapper;
using Xunit;

namespace PETranslator.Tests
{
    public class ResourceTests : IDisposable
    {
        /// <summary>
        /// Opened over the shared fixture file; tests that write to disk use Fixture.Copy instead.
        /// </summary>
        readonly PEFile pe = new PEFile(Fixture.PathOf(Fixture.Exe));

        public void Dispose()
        {
            pe.Dispose();
        }

        [Fact]
        public void StringTableHoldsItsStrings()
        {
            var table = Fixture.Wrapper<StringTableItemWrapper>(pe, TypeDirectoryTypes.String, 1);
            // Slot 0 of table 1 holds no string and reads as null.
            Assert.Null(table[0, true]);
            Assert.Equal("Hello", table[1, true]);
            Assert.Equal("Open a file", table[2, true]);
            Assert.Equal("Save changes?", table[3, false]);
        }

        [Fact]
        public void MenuTreeHasPopupsItemsAndSeparator()
        {
            var menu = Fixture.Wrapper<MenuTemplateHeader>(pe, TypeDirectoryTypes.Menu, 100);
            // Top-level popups come first, and a separator appears as an item with empty text and
            // id 0.
            Assert.Equal(new[] { "&File", "&Help" }, menu.Menus.Select(m => m.Text));
            var file = menu.Menus[0].SubMenus;
            Assert.Equal(new[] { "&New", "", "E&xit" }, file.Select(m => m.Text));
            Assert.Equal(new ushort[] { 101, 0, 102 }, file.Select(m => m.Id));
            Assert.Equal(103, menu.Menus[1].SubMenus.Single().Id);
            // GetData must rebuild exactly the bytes the menu was read from.
            Assert.Equal(menu.SourceData, menu.GetData());
        }

        [Fact]
        public void DialogReadsTitleFontAndItems()
        {
            var dlg = Fixture.Wrapper<DialogTemplate>(pe, TypeDirectoryTypes.Dialog, 200);
            Assert.Equal("About", dlg.Title);
            Assert.Equal("MS Sans Serif", dlg.Font.Typeface);
            Assert.Equal(8, dlg.Font.Pointsize);
            // Position and size are in dialog units, in the order x, y, width, height.
            Assert.Equal(new short[] { 10, 20, 180, 90 }, new[] { dlg.X, dlg.Y, dlg.Width, dlg.Height });
            Assert.Equal(new uint[] { 1001, 1, 1002 }, dlg.Items.Select(i => i.Id));
            Assert.Equal("Version 1.0", dlg.Items[0].NewTitle);
            // A control whose class is a predefined one exposes WinClassId, while a class given by
            // name, like the third item's, exposes ClassName.
            Assert.Equal(PredefinedWindowClassType.Static, dlg.Items[0].WindowClass.WinClassId);
            Assert.Equal("CUSTOM", dlg.Items[2].WindowClass.ClassName);
            // A predefined class with no name reports its type name in brackets as ClassName.
            Assert.Equal("[ListBox]", new WindowClass(PredefinedWindowClassType.ListBox).ClassName);
            Assert.Equal(dlg.SourceData, dlg.GetData());
        }

        [Fact]
        public void DialogExReadsExtendedFontAndCreationData()
        {
            var dlg = Fixture.Wrapper<DialogTemplateExt>(pe, TypeDirectoryTypes.Dialog, 201);
            Assert.Equal("Options", dlg.Title);
            Assert.Equal("Tahoma", dlg.Font.Typeface);
            Assert.Equal(9, dlg.Font.Pointsize);
            // The extended font record adds weight, italic and charset to the typeface and point
            // size that a plain DIALOG has.
            Assert.Equal(FontWeight.Bold, dlg.Font.Weight);
            Assert.True(dlg.Font.Italic);
            Assert.Equal(CharSet.GB2312, dlg.Font.Charset);
            Assert.Equal(new uint[] { 1101, 1001, 1102, 2 }, dlg.Items.Select(i => i.Id));
            Assert.Equal(PredefinedWindowClassType.ComboBox, dlg.Items[1].WindowClass.WinClassId);
            // The third item carries four bytes of creation data, kept as ExtData.
            Assert.Equal(Encoding.ASCII.GetBytes("ABCD"), ((DialogItemTemplateExt)dlg.Items[2]).ExtData);
            Assert.Equal(dlg.SourceData, dlg.GetData());
        }

        [Fact]
        public void DialogItemCreationDataIsWrittenAsRead()
        {
            // A DIALOG with one custom control that carries four bytes of creation data.
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            // Header fields in order: style, extended style, one item, then x, y, cx, cy, no menu,
            // default class, and the title "T".
            bw.Write(0x80C00000u); bw.Write(0u); bw.Write((ushort)1);
            bw.Write((short)0); bw.Write((short)0); bw.Write((short)50); bw.Write((short)20);
            bw.Write((ushort)0); bw.Write((ushort)0); Common.WriteUnicodeString("T", bw);
            // Items must start on a DWORD boundary, so padding follows the title.
            Common.AlignToDword(ms);
            // Item fields: style, extended style, x, y, cx, cy and id 7, then the class name and
            // title as strings.
            bw.Write(0x50000000u); bw.Write(0u);
            bw.Write((short)1); bw.Write((short)2); bw.Write((short)30); bw.Write((short)10);
            bw.Write((ushort)7); Common.WriteUnicodeString("Custom", bw); Common.WriteUnicodeString("x", bw);
            // A word giving the creation data's byte count, followed by the four bytes themselves.
            bw.Write((ushort)4); bw.Write(new byte[] { 1, 2, 3, 4 });
            byte[] data = ms.ToArray();

            var dlg = new DialogTemplate(data);
            byte[] written = dlg.GetData();
            // Writing must give back every byte, including the padding and creation data, and
            // parsing the output again yields the same ExtData.
            Assert.Equal(data, written);
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, ((DialogItemTemplate)new DialogTemplate(written).Items[0]).ExtData);
        }

        [Fact]
        public void AcceleratorsAreReadAndWrittenBack()
        {
            var accel = Fixture.Wrapper<AccelTableWrapper>(pe, TypeDirectoryTypes.Accelerator, 100);
            Assert.Equal(2, accel.Entries.Count);
            Assert.Equal(AccelFlags.VirtKey | AccelFlags.Control, accel.Entries[0].Flags);
            // With VirtKey set, KeyCode holds a virtual-key code, which for a letter equals the
            // upper-case character.
            Assert.Equal('N', accel.Entries[0].KeyCode);
            Assert.Equal(101, accel.Entries[0].Id);
            Assert.Equal(0x70, accel.Entries[1].KeyCode);
            Assert.Equal(accel.SourceData, accel.GetData());
        }

        [Fact]
        public void VersionInfoHasNumbersStringsAndTranslation()
        {
            var ver = Fixture.Wrapper<VersionInfoWrapper>(pe, TypeDirectoryTypes.Version, 1);
            Assert.Equal(0x00010002u, ver.FixedFileInfo.FileVersionMS);
            Assert.Equal(0x00030004u, ver.FixedFileInfo.FileVersionLS);
            Assert.Equal(VsFileType.VFT_APP, ver.FixedFileInfo.FileType);
            StringTable table = ver.StringFile.StringTableEntry.Single();
            // The key is language 0409 followed by code page 04b0 in hex, and the Translation
            // value packs the same pair as 0x04B00409, with the language in the low word.
            Assert.Equal("040904b0", new string(table.szKey));
            Assert.Equal(new[] { "CompanyName", "FileDescription", "FileVersion" }, table.Items.Select(i => i.Key));
            // Values keep their terminating null, which is trimmed before comparing.
            Assert.Equal("Fixture application", table.Items[1].Value.TrimEnd('\0'));
            Assert.Equal(0x04B00409u, ver.VarFile.Items.Single().Values.Single());
        }

        [Fact]
        public void ImagesLoad()
        {
            Bitmap bmp = Fixture.Wrapper<BitmapWrapper>(pe, TypeDirectoryTypes.Bitmap, 300).Bitmap;
            Assert.Equal(new Size(8, 8), bmp.Size);
            // Comparing ARGB values avoids Color equality, which also compares colour names.
            Assert.Equal(Color.FromArgb(0, 255, 0).ToArgb(), bmp.GetPixel(3, 3).ToArgb());
            var icon = Fixture.Wrapper<IconWrapper>(pe, TypeDirectoryTypes.Icon, 1);
            Assert.Equal(new Size(16, 16), icon.Icon.Size);
            MemoryStream ico = new MemoryStream();
            icon.Save(ico);
            // The saved .ico starts with a 6-byte header and one 16-byte directory entry, and the
            // bytes after those 22 must be exactly the resource's image data.
            Assert.Equal(icon.GetData(), ico.ToArray().Skip(22));
            // The PNG resource lives under a named type, so it is found by name and not through
            // GetTypeDirectory.
            var png = (PngWrapper)pe.Resources.NamedEntrylist.Single(l1 => l1.Name == "PNG").NamedEntries.Single().Languages.Single().DataWrapper;
            Assert.Equal(new Size(4, 4), png.Image.Size);
        }

        [Fact]
        public void IconAndCursorGroupsExportFiles()
        {
            MemoryStream ico = new MemoryStream();
            // Exporting a group must produce the fixture's .ico or .cur file byte for byte.
            Fixture.Wrapper<IconGroupWrapper>(pe, TypeDirectoryTypes.GroupIcon, 1).Save(ico);
            Assert.Equal(File.ReadAllBytes(Fixture.PathOf("app.ico")), ico.ToArray());

            MemoryStream cur = new MemoryStream();
            Fixture.Wrapper<CursorGroupWrapper>(pe, TypeDirectoryTypes.GroupCursor, 2).Save(cur);
            Assert.Equal(File.ReadAllBytes(Fixture.PathOf("pointer.cur")), cur.ToArray());
        }

        [Fact]
        public void DialogInitEntriesDecodeAndEdit()
        {
            var init = Fixture.Wrapper<DialogInitializationWrapper>(pe, TypeDirectoryTypes.DlgInit, 201);
            // Both entries of dialog 201's init data use message 0x403, and their Display text is
            // decoded from the data.
            Assert.Equal(new[] { "Apple", "Banana" }, init.Entries.Select(e => e.Display));
            Assert.All(init.Entries, e => Assert.Equal(0x403u, e.Message));
            Assert.Equal(init.SourceData, init.GetData());
            init.Entries[0].Display = "Pear";
            // An edit to Display is written by GetData and survives a fresh parse.
            Assert.Equal("Pear", new DialogInitializationWrapper(init.GetData()).Entries[0].Display);
        }

        [Fact]
        public void ToolBarAndUserDataAreKept()
        {
            var bar = Fixture.Wrapper<ToolBarWrapper>(pe, TypeDirectoryTypes.ToolBar, 100);
            Assert.Equal(new ushort[] { 101, 0, 102 }, bar.Items);
            Assert.Equal(16, bar.Width);
            var raw = Fixture.Wrapper<BinaryWrapper>(pe, TypeDirectoryTypes.RCData, 400);
            Assert.Equal("raw data\0", Encoding.ASCII.GetString(raw.GetData()));

            // Load replaces the wrapper's data before the copy is made, so the copy must carry the
            // loaded bytes and not the original ones.
            raw.Load(new MemoryStream(new byte[] { 1, 2, 3 }));
            var l2 = pe.GetTypeDirectory(TypeDirectoryTypes.RCData).GetL2IdDir(400);
            // Apply runs the action directly, and the new 0x804 language must be marked both as a
            // copy and as dirty.
            new PreCopyResourceAction(pe.GetTypeDirectory(TypeDirectoryTypes.RCData), l2, l2.Languages[0].LangId, 0x804).Apply();
            IResourceDataWrapper copy = l2.GetLanguage(0x804).DataWrapper;
            Assert.True(copy.IsCopy && copy.Dirty);
            Assert.Equal(new byte[] { 1, 2, 3 }, copy.GetData());
        }

        [Fact]
        public void UnicodeBytesHoldEveryCharacter()
        {
            // The result ends with a terminating zero after the four characters.
            Assert.Equal(new ushort[] { 'a', 'b', 'c', 'd', 0 }, Common.ToUnicodeBytes("abcd"));
        }

        [Fact]
        public void RvasAreFoundInTheSectionThatHoldsThem()
        {
            PEFile.ImageSectionHeader rsrc = pe.Sections[".rsrc"];
            // An RVA at the start of .rsrc maps to the start of its raw data.
            Assert.Equal(rsrc.pointerToRawData, pe.GetFileOffset(rsrc.virtualAddress));

            // .rsrc, the last section, made to start 0x10 bytes earlier in memory and in the file:
            // the resource directory then lies inside it.
            string copy = Fixture.Copy(Fixture.Exe);
            byte[] file = File.ReadAllBytes(copy);
            // e_lfanew at 0x3C locates the PE signature. Section headers follow the 4-byte
            // signature, the 20-byte file header and the optional header, whose size is at
            // header+20. Each section header is 40 bytes, and NumberOfSections at header+6 picks
            // out the last one.
            int header = BitConverter.ToInt32(file, 0x3C);
            int section = header + 24 + BitConverter.ToUInt16(file, header + 20) + 40 * (BitConverter.ToUInt16(file, header + 6) - 1);
            // Fields 8 and 16 are VirtualSize and SizeOfRawData, which grow by 0x10; fields 12 and
            // 20 are VirtualAddress and PointerToRawData, where adding 0xFFFFFFF0 wraps around to
            // subtracting 0x10.
            foreach (int field in new[] { 8, 12, 16, 20 })
                BitConverter.GetBytes(BitConverter.ToUInt32(file, section + field) + (field % 8 == 0 ? 0x10u : 0xFFFFFFF0u)).CopyTo(file, section + field);
            File.WriteAllBytes(copy, file);
            using (PEFile moved = new PEFile(copy))
            {
                // Resources still resolve in the moved layout, but MergeResources refuses it with
                // NotSupportedException.
                Assert.Equal("Hello", Fixture.Wrapper<StringTableItemWrapper>(moved, TypeDirectoryTypes.String, 1)[1, true]);
                Assert.Throws<NotSupportedException>(() => moved.MergeResources(new MemoryStream()));
            }
            File.Delete(copy);
        }

        [Theory]
        [InlineData(Fixture.Exe)]
        [InlineData(Fixture.RelocExe)]
        [InlineData(Fixture.Exe64)]
        public void TranslatedResourcesAreMergedIntoACopy(string name)
        {
            // The source PE is only read; edits made through its wrappers are merged into the
            // copy.
            string copy = Fixture.Copy(name);
            using (PEFile src = new PEFile(Fixture.PathOf(name)))
            {
                Fixture.Wrapper<StringTableItemWrapper>(src, TypeDirectoryTypes.String, 1)[1, false] = "你好";
                Fixture.Wrapper<MenuTemplateHeader>(src, TypeDirectoryTypes.Menu, 100).Menus[0].NewText = "文件(&F)";
                Fixture.Wrapper<DialogTemplate>(src, TypeDirectoryTypes.Dialog, 200).NewTitle = "关于";
                // The copy is opened for both reading and writing for the merge.
                using (FileStream fs = new FileStream(copy, FileMode.Open, FileAccess.ReadWrite))
                    src.MergeResources(fs);
            }
            using (PEFile result = new PEFile(copy))
            {
                Assert.Equal("你好", Fixture.Wrapper<StringTableItemWrapper>(result, TypeDirectoryTypes.String, 1)[1, true]);
                Assert.Equal("文件(&F)", Fixture.Wrapper<MenuTemplateHeader>(result, TypeDirectoryTypes.Menu, 100).Menus[0].Text);
                Assert.Equal("关于", Fixture.Wrapper<DialogTemplate>(result, TypeDirectoryTypes.Dialog, 200).Title);
                // Dialog 201 was not edited and must keep its original title.
                Assert.Equal("Options", Fixture.Wrapper<DialogTemplateExt>(result, TypeDirectoryTypes.Dialog, 201).Title);
            }
            byte[] file = File.ReadAllBytes(copy);
            int header = BitConverter.ToInt32(file, 0x3C);
            // SizeOfImage at header+0x50 must remain a multiple of SectionAlignment at header+0x38
            // after the merge; both offsets hold for 32- and 64-bit headers.
            Assert.Equal(0u, BitConverter.ToUInt32(file, header + 0x50) % BitConverter.ToUInt32(file, header + 0x38));
            File.Delete(copy);
        }
    }
}

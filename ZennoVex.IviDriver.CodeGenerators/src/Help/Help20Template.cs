namespace ZennoVex.IviDriver.CodeGenerators.Help
{
    /// <summary>
    /// Text templates of the Help 2.x project, collection and registration files. Placeholders are written
    /// %%Name%% and filled by <see cref="Help20Generator"/>.
    /// </summary>
    internal static class Help20Template
    {
        private const string ItemMonikers =
            "  <ItemMoniker Name=\"!DefaultToc\" ProgId=\"HxDs.HxHierarchy\" InitData=\"\" />\r\n"
            + "  <ItemMoniker Name=\"!DefaultFullTextSearch\" ProgId=\"HxDs.HxFullTextSearch\" InitData=\"\" />\r\n"
            + "  <ItemMoniker Name=\"!DefaultAssociativeIndex\" ProgId=\"HxDs.HxIndex\" InitData=\"A\" />\r\n"
            + "  <ItemMoniker Name=\"!DefaultKeywordIndex\" ProgId=\"HxDs.HxIndex\" InitData=\"K\" />\r\n"
            + "  <ItemMoniker Name=\"!DefaultContextWindowIndex\" ProgId=\"HxDs.HxIndex\" InitData=\"F\" />\r\n"
            + "  <ItemMoniker Name=\"!DefaultNamedUrlIndex\" ProgId=\"HxDs.HxIndex\" InitData=\"NamedUrl\" />\r\n";

        private const string HxkHeader = "<?xml version=\"1.0\"?>\r\n<!DOCTYPE HelpIndex SYSTEM \"MS-Help://Hx/Resources/HelpIndex.dtd\">\r\n";

        /// <summary>Help project file (.HxC).</summary>
        internal static string GetHelpHxc()
        {
            return "<?xml version=\"1.0\"?>\r\n"
                + "<!DOCTYPE HelpCollection SYSTEM \"MS-Help://Hx/Resources/HelpCollection.dtd\">\r\n"
                + "<HelpCollection DTDVersion=\"1.0\" LangId=\"1033\" Title=\"%%ProjectNameCDATA%%\" Copyright=\"\""
                + " FileVersion=\"1.0.0.0\" Id=\"%%ProjectGuidStringCDATA%%\">\r\n"
                + "  <CompilerOptions OutputFile=\"%%ProjectName%%.HxS\" CreateFullTextIndex=\"Yes\" CompileResult=\"Hxs\" StopWordFile=\"\">\r\n"
                + "    <IncludeFile File=\"%%HelpHxfFilePath%%\" />\r\n"
                + "  </CompilerOptions>\r\n"
                + "  <TOCDef File=\"%%HelpHxtFilePath%%\" />\r\n"
                + "  <KeywordIndexDef File=\"%%HelpKHxkFilePath%%\" />\r\n"
                + "  <KeywordIndexDef File=\"%%HelpAHxkFilePath%%\" />\r\n"
                + "  <KeywordIndexDef File=\"%%HelpFHxkFilePath%%\" />\r\n"
                + "  <KeywordIndexDef File=\"%%HelpNHxkFilePath%%\" />\r\n"
                + ItemMonikers
                + "</HelpCollection>\r\n";
        }

        /// <summary>Include file (.HxF) listing the files compiled into the help; %%ClassesTitle%% takes the entries.</summary>
        internal static string GetHelpHxf()
        {
            return "<?xml version=\"1.0\"?>\r\n"
                + "<!DOCTYPE HelpFileList SYSTEM \"MS-Help://Hx/Resources/HelpFileList.dtd\">\r\n"
                + "<HelpFileList DTDVersion=\"1.0\">\r\n"
                + "%%ClassesTitle%%"
                + "</HelpFileList>\r\n";
        }

        /// <summary>One entry of the include file.</summary>
        internal static string GetHelpHxfData()
        {
            return "  <File Url=\"%%HelpFilePath%%\" />\r\n";
        }

        /// <summary>Table of contents (.HxT); %%TableOfContent%% takes the nodes.</summary>
        internal static string GetHelpHxt()
        {
            return "<?xml version=\"1.0\"?>\r\n"
                + "<!DOCTYPE HelpTOC SYSTEM \"MS-Help://Hx/Resources/HelpTOC.dtd\">\r\n"
                + "<HelpTOC DTDVersion=\"1.0\">\r\n"
                + "%%TableOfContent%%"
                + "</HelpTOC>\r\n";
        }

        /// <summary>A table of contents node with a topic only.</summary>
        internal static string GetNoTitleTOC()
        {
            return "<HelpTOCNode Url=\"%%HelpFilePath%%\" />\r\n";
        }

        /// <summary>A table of contents leaf with a title and a topic.</summary>
        internal static string GetTOCWithTitleAndUrl()
        {
            return "<HelpTOCNode Title=\"%%Title%%\" Url=\"%%HelpFilePath%%\" />\r\n";
        }

        /// <summary>The start of a table of contents node with children and a title only.</summary>
        internal static string GetSubTOCWithTitle()
        {
            return "<HelpTOCNode Title=\"%%Title%%\">\r\n";
        }

        /// <summary>The start of a table of contents node with children, a title and a topic.</summary>
        internal static string GetSubTOCWithTitleAndUrl()
        {
            return "<HelpTOCNode Title=\"%%Title%%\" Url=\"%%HelpFilePath%%\">\r\n";
        }

        /// <summary>The end of a table of contents node with children.</summary>
        internal static string GetEndTOC()
        {
            return "</HelpTOCNode>\r\n";
        }

        /// <summary>Associative index (A) of the help.</summary>
        internal static string GetHelpAHxK()
        {
            return HxkHeader + "<HelpIndex DTDVersion=\"1.0\" Name=\"A\" />\r\n";
        }

        /// <summary>Context window (F1) index of the help.</summary>
        internal static string GetHelpFHxK()
        {
            return HxkHeader + "<HelpIndex DTDVersion=\"1.0\" Name=\"F\" />\r\n";
        }

        /// <summary>Keyword index (K) of the help.</summary>
        internal static string GetHelpKHxK()
        {
            return HxkHeader + "<HelpIndex DTDVersion=\"1.0\" Name=\"K\" />\r\n";
        }

        /// <summary>Named URL index of the help.</summary>
        internal static string GetHelpNHxK()
        {
            return HxkHeader + "<HelpIndex DTDVersion=\"1.0\" Name=\"NamedUrl\" />\r\n";
        }

        /// <summary>Attribute file (.HxA) of the collection.</summary>
        internal static string GetCollectionHxa()
        {
            return "<?xml version=\"1.0\"?>\r\n"
                + "<!DOCTYPE HelpAttributes SYSTEM \"MS-Help://Hx/Resources/HelpAttributes.dtd\">\r\n"
                + "<HelpAttributes DTDVersion=\"1.0\">\r\n"
                + "  <AttName Id=\"1\" Name=\"DocSet\" Display=\"Yes\" UIString=\"DocSet\" AttType=\"Enum\">\r\n"
                + "    <AttVal Id=\"1_1\" Name=\"%%ProjectName%%\" Display=\"Yes\" UIString=\"%%ProjectNamesTablesOfContentFilePath%%\" />\r\n"
                + "  </AttName>\r\n"
                + "</HelpAttributes>\r\n";
        }

        /// <summary>Collection file (.HxC) that plugs the help into a namespace.</summary>
        internal static string GetCollectionHxc()
        {
            return "<?xml version=\"1.0\"?>\r\n"
                + "<!DOCTYPE HelpCollection SYSTEM \"MS-Help://Hx/Resources/HelpCollection.dtd\">\r\n"
                + "<HelpCollection DTDVersion=\"1.0\" LangId=\"1033\" Title=\"%%ProjectName%%\" Copyright=\"%%ProjectCopyright%%\" FileVersion=\"1.0.0.0\">\r\n"
                + "  <AttributeDef File=\"%%CollectionHxaFilePath%%\" />\r\n"
                + "  <TOCDef File=\"%%CollectionHxtFilePath%%\" />\r\n"
                + "  <KeywordIndexDef File=\"%%CollectionKHxkFilePath%%\" />\r\n"
                + "  <KeywordIndexDef File=\"%%CollectionAHxkFilePath%%\" />\r\n"
                + "  <KeywordIndexDef File=\"%%CollectionFHxkFilePath%%\" />\r\n"
                + "  <KeywordIndexDef File=\"%%CollectionNHxkFilePath%%\" />\r\n"
                + ItemMonikers
                + "</HelpCollection>\r\n";
        }

        /// <summary>Table of contents of the collection: plugs in the help's own table of contents.</summary>
        internal static string GetCollectionHxt()
        {
            return "<?xml version=\"1.0\"?>\r\n"
                + "<!DOCTYPE HelpTOC SYSTEM \"MS-Help://Hx/Resources/HelpTOC.dtd\">\r\n"
                + "<HelpTOC DTDVersion=\"1.0\" PluginStyle=\"Hierarchical\" PluginTitle=\"%%ProjectNameTitle%%\">\r\n"
                + "  <HelpTOCNode NodeType=\"TOC\" Url=\"%%ProjectName%%\" />\r\n"
                + "</HelpTOC>\r\n";
        }

        /// <summary>Associative index (A) of the collection.</summary>
        internal static string GetCollectionAHxk()
        {
            return HxkHeader + "<HelpIndex DTDVersion=\"1.0\" Name=\"A\" />\r\n";
        }

        /// <summary>Context window (F1) index of the collection.</summary>
        internal static string GetCollectionFHxk()
        {
            return HxkHeader + "<HelpIndex DTDVersion=\"1.0\" Name=\"F\" />\r\n";
        }

        /// <summary>Keyword index (K) of the collection.</summary>
        internal static string GetCollectionKHxk()
        {
            return HxkHeader + "<HelpIndex DTDVersion=\"1.0\" Name=\"K\" />\r\n";
        }

        /// <summary>Named URL index of the collection.</summary>
        internal static string GetCollectionNHxk()
        {
            return HxkHeader + "<HelpIndex DTDVersion=\"1.0\" Name=\"NamedUrl\" />\r\n";
        }

        /// <summary>Instructions of the Help 2 registration tool.</summary>
        internal static string GetH2RegIni()
        {
            return "[Reg_Namespace]\r\n"
                + ";<nsName>|<nsColfile>|<nsDesc>\r\n"
                + "%%ProjectNameCDATA%%|%%CollectionHxcFilePath%%|%%ProjectDescriptionCDATA%%\r\n"
                + "\r\n"
                + "[Reg_Title]\r\n"
                + ";<nsName>|<TitleID>|<LangId>|<HxS_HelpFile>|<HxI_IndexFile>|<HxQ_QueryFile>|<HxR_AttrQueryFile>"
                + "|<HxsMediaLoc>|<HxqMediaLoc>|<HxrMediaLoc>|<SampleMediaLoc>\r\n"
                + "%%ProjectNameCDATA%%|%%ProjectGuidStringCDATA%%|1033|%%HelpKHxkFilePathInH2Reg%%.HxS|||||||\r\n"
                + "\r\n"
                + "[Reg_Plugin]\r\n"
                + ";<nsName_Parent>|<HxT_Parent>|<nsName_Child>|<HxT_Child>|<HxA_Child>\r\n"
                + "ms.vscc.v80|_DEFAULT|%%ProjectName%%|_DEFAULT|%%CollectionHxaFilePath%%\r\n"
                + "\r\n"
                + "[Reg_Filter]\r\n"
                + ";<nsName>|<FilterName>|<FilterQueryStr>\r\n"
                + "%%ProjectName%%|%%CollectionTitle%%|\"DocSet\"=\"%%ProjectName%%\"\r\n";
        }

        /// <summary>Command file that registers the help and opens it in the Help 2 viewer.</summary>
        internal static string GetViewHelp20Bat()
        {
            return "@echo off\r\n"
                + "rem Registers the %%ProjectName%% help and opens it in Document Explorer.\r\n"
                + "\"%%Help20RegSrcFolder%%\\H2Reg.exe\" -r CmdFile=\"%~dp0{!H2RegInstructions}.ini\"\r\n"
                + "start \"\" \"%%DocumentExplorerPath%%\" /helpcol ms-help://%%ProjectName%% /LaunchFKeywordTopic \"%%CollectionTitle%%\"\r\n";
        }
    }
}

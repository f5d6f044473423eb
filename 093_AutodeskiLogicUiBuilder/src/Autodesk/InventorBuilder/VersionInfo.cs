using System;

namespace Autodesk.InventorBuilder
{
    internal static class VersionInfo
    {
        /// <summary>
        /// Four dot-separated parts held as text; its first part equals ProductVersionNumberMajor,
        /// so edit both together to keep them consistent.
        /// </summary>
        public const String AssemblyVersion = "31.20.33400.0000";
        public const String ProductVersionYear = "2027";
		public const String ProductVersionNumberMajor = "31";

        /// <summary>
        /// Each entry in this and the following runs spans from the year in its name to one shared
        /// closing year, so moving that closing year means editing every entry.
        /// </summary>
        public const String CopyRightFrom1996 = "Copyright © 1996-2026 Autodesk, Inc.";
        public const String CopyRightFrom1997 = "Copyright © 1997-2026 Autodesk, Inc.";
        public const String CopyRightFrom1998 = "Copyright © 1998-2026 Autodesk, Inc.";
        public const String CopyRightFrom1999 = "Copyright © 1999-2026 Autodesk, Inc.";

        public const String CopyRightFrom2000 = "Copyright © 2000-2026 Autodesk, Inc.";
        public const String CopyRightFrom2001 = "Copyright © 2001-2026 Autodesk, Inc.";
        public const String CopyRightFrom2002 = "Copyright © 2002-2026 Autodesk, Inc.";
        public const String CopyRightFrom2003 = "Copyright © 2003-2026 Autodesk, Inc.";

        public const String CopyRightFrom2004 = "Copyright © 2004-2026 Autodesk, Inc.";
        public const String CopyRightFrom2005 = "Copyright © 2005-2026 Autodesk, Inc.";
        public const String CopyRightFrom2006 = "Copyright © 2006-2026 Autodesk, Inc.";
        public const String CopyRightFrom2007 = "Copyright © 2007-2026 Autodesk, Inc.";

        public const String CopyRightFrom2008 = "Copyright © 2008-2026 Autodesk, Inc.";
        public const String CopyRightFrom2009 = "Copyright © 2009-2026 Autodesk, Inc.";

        public const String CopyRightFrom2010 = "Copyright © 2010-2026 Autodesk, Inc.";
        public const String CopyRightFrom2011 = "Copyright © 2011-2026 Autodesk, Inc.";
        public const String CopyRightFrom2012 = "Copyright © 2012-2026 Autodesk, Inc.";
        public const String CopyRightFrom2013 = "Copyright © 2013-2026 Autodesk, Inc.";

        public const String CopyRightFrom2014 = "Copyright © 2014-2026 Autodesk, Inc.";
        public const String CopyRightFrom2015 = "Copyright © 2015-2026 Autodesk, Inc.";
        public const String CopyRightFrom2016 = "Copyright © 2016-2026 Autodesk, Inc.";
        public const String CopyRightFrom2017 = "Copyright © 2017-2026 Autodesk, Inc.";

        /// <summary>
        /// From this entry on, the span is dropped and only the closing year remains, so these
        /// entries hold identical text and the year in the name no longer appears in the value.
        /// </summary>
        public const String CopyRightFrom2018 = "Copyright © 2026 Autodesk, Inc.";
        public const String CopyRightFrom2019 = "Copyright © 2026 Autodesk, Inc.";
        public const String CopyRightFrom2020 = "Copyright © 2026 Autodesk, Inc.";
        public const String CopyRightFrom2021 = "Copyright © 2026 Autodesk, Inc.";
        public const String CopyRightFrom2022 = "Copyright © 2026 Autodesk, Inc.";
        public const String CopyRightFrom2023 = "Copyright © 2026 Autodesk, Inc.";
        public const String CopyRightFrom2024 = "Copyright © 2026 Autodesk, Inc.";
        public const String CopyRightFrom2025 = "Copyright © 2026 Autodesk, Inc.";
        public const String CopyRightFrom2026 = "Copyright © 2026 Autodesk, Inc.";

    }
}

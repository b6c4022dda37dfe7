namespace orgAnice.Interop.DbServer
{
    using System;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [Guid("2DCE2B16-14AC-4E5F-ABC3-0AAC3BAD6367")]
    [TypeIdentifier, ComImport, DefaultMember("Item")]
    public interface Documents : OrgDbCollection
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60040003)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Document CreateDocumentFromTemplate([In, MarshalAs(UnmanagedType.BStr)] string bstrTemplateFileName);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60040006)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Document CreateLink([In, MarshalAs(UnmanagedType.BStr)] string bstrLinkName);
    }

    [DefaultMember("Value"), TypeIdentifier, ComImport, Guid("0A1EFF57-9555-4836-B323-FD4DC4F7D57D")]
    public interface Field
    {
        [DispId(0x60020004)]
        string Name { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020004)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020004)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        [DispId(0x60020005)]
        OrgDbFieldTypesEnum Type { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020005)] get; }
        [DispId(0)]
        object Value { [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [return: MarshalAs(UnmanagedType.Struct)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [param: In, MarshalAs(UnmanagedType.Struct)] set; }
        ParserRequest SaveCheckErrorMessagePrq { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020021)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    [Guid("5290F738-C6E2-497A-853E-B87ED7B4A4A5"), TypeIdentifier, DefaultMember("Name"), ComImport]
    public interface License
    {
        [DispId(0)]
        string Name { [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(0x6002000a)]
        int SerialNumber { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6002000a)] get; }
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6002000d)]
        void Login();
    }

    [TypeIdentifier("b0a04808-c47f-462e-84f3-00636d889e24", "orgAnice.Interop.DbServer.OrgDbCreateRequestEnum")]
    public enum OrgDbCreateRequestEnum
    {
        ORGDB_CREATEREQUEST_NORMAL = 0,
        ORGDB_CREATEREQUEST_NOCHECK = 1
    }

    [TypeIdentifier("b0a04808-c47f-462e-84f3-00636d889e24", "orgAnice.Interop.DbServer.OrgDbDisplayNameEnum")]
    public enum OrgDbDisplayNameEnum
    {
        ORGDB_DISPLAYNAME_NORMAL = 0,
        ORGDB_DISPLAYNAME_UNIQUE = 1,
        ORGDB_DISPLAYNAME_NAMEANDTITLE = 2
    }

    [TypeIdentifier("b0a04808-c47f-462e-84f3-00636d889e24", "orgAnice.Interop.DbServer.OrgDbFieldEvalModesEnum")]
    public enum OrgDbFieldEvalModesEnum
    {
        ORGDB_FIELDEVALMODE_READ = 0,
        ORGDB_FIELDEVALMODE_WRITE = 1,
        ORGDB_FIELDEVALMODE_DUMMY = 2,
        ORGDB_FIELDEVALMODE_EMPTY = 3,
        ORGDB_FIELDEVALMODE_DEFAULTOREMPTY = 4,
        ORGDB_FIELDEVALMODE_DEFAULTORERROR = 5,
        ORGDB_FIELDEVALMODE_NOFIELDVARACCESS = 6
    }

    [TypeIdentifier("b0a04808-c47f-462e-84f3-00636d889e24", "orgAnice.Interop.DbServer.OrgDbFieldTypesEnum")]
    public enum OrgDbFieldTypesEnum
    {
        ORGDB_FIELDTYPE_LONG = 3,
        ORGDB_FIELDTYPE_DOUBLE = 5,
        ORGDB_FIELDTYPE_DATE = 7,
        ORGDB_FIELDTYPE_BSTR = 8,
        ORGDB_FIELDTYPE_BOOL = 11,
        ORGDB_FIELDTYPE_DOCUMENT = 13
    }

    [TypeIdentifier("b0a04808-c47f-462e-84f3-00636d889e24", "orgAnice.Interop.DbServer.OrgDbLicenseEnum")]
    public enum OrgDbLicenseEnum
    {
        ORGDB_LICENSE_PERMANENT = 0,
        ORGDB_LICENSE_TEST = 1,
        ORGDB_LICENSE_TEMPORARY = 2,
        ORGDB_LICENSE_TEMPORARYTEST = 3,
        ORGDB_LICENSE_ADDON = 4,
        ORGDB_LICENSE_DBFEATURE = 8
    }

    [TypeIdentifier("b0a04808-c47f-462e-84f3-00636d889e24", "orgAnice.Interop.DbServer.OrgDbNavEnum")]
    public enum OrgDbNavEnum
    {
        ORGDB_NAV_NORMAL = 0,
        ORGDB_NAV_NOEOF = 1,
        ORGDB_NAV_FORCEREAD = 2,
        ORGDB_NAV_DETAILEOF = 8,
        ORGDB_NAV_NORELATIONS = 16,
        ORGDB_NAV_NOFIXRELATIONS = 32,
        ORGDB_NAV_NOREPOSITION = 64,
        ORGDB_NAV_NOSKIPCACHE = 128,
        ORGDB_NAV_NOEVENTS = 256,
        ORGDB_NAV_NOBEFOREEVENTS = 512
    }

    [Guid("884CF245-F635-42AD-89AB-17E479974C3F"), ComImport, TypeIdentifier]
    public interface ParserRequest
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6002000e)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Evaluate([In] OrgDbFieldEvalModesEnum Mode = OrgDbFieldEvalModesEnum.ORGDB_FIELDEVALMODE_READ);
    }

    [DefaultMember("Value"), Guid("8625DEA6-F6EF-45BB-8AAC-29899E80BF39"), ComImport, TypeIdentifier]
    public interface Property
    {
        [DispId(0)]
        object Value { [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [return: MarshalAs(UnmanagedType.Struct)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [param: In, MarshalAs(UnmanagedType.Struct)] set; }
    }

    [TypeIdentifier, Guid("AAC36740-4782-4029-951A-EAB885745F3B"), ComImport]
    public interface _Table
    {
        [DispId(0x60020005)]
        string Title { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020005)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020005)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        [DispId(0x60020007)]
        Fields Fields { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020007)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(0x6002000a)]
        bool Eof { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6002000a)] get; }
        [DispId(0x6002000c)]
        Table ActiveMaster { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6002000c)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(0x6002000d)]
        Table PrimaryMaster { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6002000d)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020018)]
        void Write([In] OrgDbNavEnum Nav = OrgDbNavEnum.ORGDB_NAV_NORMAL);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020019)]
        void Insert([In] OrgDbNavEnum Nav = OrgDbNavEnum.ORGDB_NAV_NORMAL);

        [DispId(0x6002001b)]
        Field LastSaveErrorField { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6002001b)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [IndexerName("DefaultRecord")]
        [DispId(0x6002001c)]
        Array this[[In, Optional] bool bStrict] { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6002001c)] get; }
        object Record { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6002001d)] [param: In, MarshalAs(UnmanagedType.Struct)] set; }
        [DispId(0x60020033)]
        Properties Properties { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020033)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(0x60020064)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_DisplayName([In] OrgDbDisplayNameEnum Options = OrgDbDisplayNameEnum.ORGDB_DISPLAYNAME_NORMAL);
    }
}

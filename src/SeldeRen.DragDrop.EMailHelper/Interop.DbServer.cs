/*
 * Declares COM interop types for an automation server's database objects. The interfaces are
 * marked ComImport with fixed Guids, and their members carry DispIds and marshalling attributes,
 * so the runtime forwards each call to the COM object. Calls run from Database to its Licenses,
 * Documents and Parser. A Table exposes Fields, Properties and record operations, and a Parser
 * turns an expression into a ParserRequest that is evaluated later. The enums supply option and
 * type values that are passed unchanged to the server, so their numbers must match what it
 * expects.
 */
namespace orgAnice.Interop.DbServer
{
    using System;
    using System.Collections;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Root object; every member declared here is a read-only getter that returns another interop
    /// object or a value.
    /// </summary>
    [Guid("6B1E2C3D-8F40-4A57-9C12-3E5D7A9B0C41"), ComImport]
    public interface Database
    {
        [DispId(0x60020010)]
        Licenses Licenses { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020010)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(0x60020011)]
        OrgDbLicenseEnum LicenseType { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020011)] get; }
        [DispId(0x60020014)]
        Documents Documents { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020014)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(0x60020016)]
        string FileName { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020016)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(0x60020019)]
        Parser Parser { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020019)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    /// <summary>
    /// Declares no members, so a Document returned by Documents can only be held or passed on
    /// through this declaration.
    /// </summary>
    [Guid("9A0C4E21-5D3B-4F6A-8B71-2C4E6D8F1A03"), ComImport]
    public interface Document
    {
    }

    /// <summary>
    /// Inherits the empty OrgDbCollection, and DefaultMember names Item as the default member.
    /// </summary>
    [Guid("2DCE2B16-14AC-4E5F-ABC3-0AAC3BAD6367")]
    [ComImport, DefaultMember("Item")]
    public interface Documents : OrgDbCollection
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60040003)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Document CreateDocumentFromTemplate([In, MarshalAs(UnmanagedType.BStr)] string bstrTemplateFileName);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60040006)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Document CreateLink([In, MarshalAs(UnmanagedType.BStr)] string bstrLinkName);
    }

    /// <summary>
    /// DefaultMember("Value") together with DispId 0 on Value makes it the COM default property, so
    /// a bare reference to a field reads or writes its value.
    /// </summary>
    [DefaultMember("Value"), ComImport, Guid("0A1EFF57-9555-4836-B323-FD4DC4F7D57D")]
    public interface Field
    {
        [DispId(0x60020004)]
        string Name { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020004)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020004)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        [DispId(0x60020005)]
        OrgDbFieldTypesEnum Type { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020005)] get; }
        /// <summary>
        /// Marshalled as a VARIANT and exposed as dynamic, so the CLR type of the result depends on
        /// what the server returns.
        /// </summary>
        [DispId(0)]
        dynamic Value { [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [return: MarshalAs(UnmanagedType.Struct)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [param: In, MarshalAs(UnmanagedType.Struct)] set; }
        /// <summary>
        /// Unlike the other properties, this one has a DispId only on its getter.
        /// </summary>
        ParserRequest SaveCheckErrorMessagePrq { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020021)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    [Guid("3F6D8A15-7C29-4B0E-A4D3-5E1F2B7C9D64"), ComImport]
    public interface Fields : IEnumerable
    {
        /// <summary>
        /// Index is marshalled as a VARIANT, so any value that converts to one can be passed.
        /// Calling this first lets a caller test for an entry before using the indexer.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030002)]
        bool IsItem([In, MarshalAs(UnmanagedType.Struct)] object Index);
        [DispId(0)]
        Field this[[In, MarshalAs(UnmanagedType.Struct)] object Index] { [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    /// <summary>
    /// Name has DispId 0 and is also the DefaultMember, so it is the license's default value.
    /// </summary>
    [Guid("5290F738-C6E2-497A-853E-B87ED7B4A4A5"), DefaultMember("Name"), ComImport]
    public interface License
    {
        [DispId(0)]
        string Name { [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(0x6002000a)]
        int SerialNumber { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6002000a)] get; }
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6002000d)]
        void Login();
    }

    /// <summary>
    /// Same IsItem and indexer pattern as Fields, but this interface is not IEnumerable, so it
    /// cannot be used in foreach through this declaration.
    /// </summary>
    [Guid("C4B7E9A2-1D36-4F85-9E0B-7A2D4C6E8F17"), ComImport]
    public interface Licenses
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030002)]
        bool IsItem([In, MarshalAs(UnmanagedType.Struct)] object Index);
        [DispId(0)]
        License this[[In, MarshalAs(UnmanagedType.Struct)] object Index] { [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    /// <summary>
    /// NOCHECK is the only non-default option and is passed to Parser.CreateRequest.
    /// </summary>
    public enum OrgDbCreateRequestEnum
    {
        ORGDB_CREATEREQUEST_NORMAL = 0,
        ORGDB_CREATEREQUEST_NOCHECK = 1
    }

    public enum OrgDbDisplayNameEnum
    {
        ORGDB_DISPLAYNAME_NORMAL = 0,
        ORGDB_DISPLAYNAME_UNIQUE = 1,
        ORGDB_DISPLAYNAME_NAMEANDTITLE = 2
    }

    /// <summary>
    /// Mode values for ParserRequest.Evaluate, which defaults to READ.
    /// </summary>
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

    /// <summary>
    /// The numbers coincide with the standard VARIANT type codes (VT_I4, VT_R8, VT_DATE, VT_BSTR,
    /// VT_BOOL, VT_UNKNOWN), which matches Field.Value being a VARIANT.
    /// </summary>
    public enum OrgDbFieldTypesEnum
    {
        ORGDB_FIELDTYPE_LONG = 3,
        ORGDB_FIELDTYPE_DOUBLE = 5,
        ORGDB_FIELDTYPE_DATE = 7,
        ORGDB_FIELDTYPE_BSTR = 8,
        ORGDB_FIELDTYPE_BOOL = 11,
        ORGDB_FIELDTYPE_DOCUMENT = 13
    }

    public enum OrgDbLicenseEnum
    {
        ORGDB_LICENSE_PERMANENT = 0,
        ORGDB_LICENSE_TEST = 1,
        ORGDB_LICENSE_TEMPORARY = 2,
        ORGDB_LICENSE_TEMPORARYTEST = 3,
        ORGDB_LICENSE_ADDON = 4,
        /// <summary>
        /// Breaks the run 0 to 4 and jumps to 8, so the values cannot be treated as a contiguous
        /// range.
        /// </summary>
        ORGDB_LICENSE_DBFEATURE = 8
    }

    /// <summary>
    /// Apart from NORMAL, each value is a distinct bit from 1 to 512. Options can therefore be
    /// combined with bitwise OR, for example NOEOF | NOEVENTS gives 257.
    /// </summary>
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

    /// <summary>
    /// Empty marker base that Documents derives from.
    /// </summary>
    [Guid("E2A5C7D9-3B14-4C68-8F20-1D7B9E3A5C86"), ComImport]
    public interface OrgDbCollection
    {
    }

    [Guid("5D8F1B3E-9A27-4E64-B1C5-6F3A8D0E2B49"), ComImport]
    public interface Parser
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020003)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ParserRequest CreateRequest([In, MarshalAs(UnmanagedType.BStr)] string Expression, [In] OrgDbCreateRequestEnum Options = OrgDbCreateRequestEnum.ORGDB_CREATEREQUEST_NORMAL);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020005)]
        int CheckExpression([In, MarshalAs(UnmanagedType.BStr)] string Expression, out int Error);
    }

    [Guid("884CF245-F635-42AD-89AB-17E479974C3F"), ComImport]
    public interface ParserRequest
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6002000e)]
        [return: MarshalAs(UnmanagedType.Struct)]
        dynamic Evaluate([In] OrgDbFieldEvalModesEnum Mode = OrgDbFieldEvalModesEnum.ORGDB_FIELDEVALMODE_READ);
    }

    /// <summary>
    /// Same IsItem and indexer access as Fields, but returns Property objects.
    /// </summary>
    [Guid("7E3B5D91-2F48-4A6C-9D17-8B4F0C2E6A35"), ComImport]
    public interface Properties
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030002)]
        bool IsItem([In, MarshalAs(UnmanagedType.Struct)] object Index);
        [DispId(0)]
        Property this[[In, MarshalAs(UnmanagedType.Struct)] object Index] { [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    [DefaultMember("Value"), Guid("8625DEA6-F6EF-45BB-8AAC-29899E80BF39"), ComImport]
    public interface Property
    {
        /// <summary>
        /// DispId 0 makes Value the default property, as in Field.
        /// </summary>
        [DispId(0)]
        dynamic Value { [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [return: MarshalAs(UnmanagedType.Struct)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [param: In, MarshalAs(UnmanagedType.Struct)] set; }
    }

    /// <summary>
    /// Table and _Table share the same Guid and Table adds no members, so every call on a Table
    /// goes through the declarations in _Table.
    /// </summary>
    [Guid("AAC36740-4782-4029-951A-EAB885745F3B"), ComImport]
    public interface Table : _Table
    {
    }

    [Guid("AAC36740-4782-4029-951A-EAB885745F3B"), ComImport]
    public interface _Table
    {
        [DispId(0x60020005)]
        string Title { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020005)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020005)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        [DispId(0x60020007)]
        Fields Fields { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020007)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        /// <summary>
        /// Read-only flag; Write, Insert and the navigation options in OrgDbNavEnum are declared
        /// alongside it.
        /// </summary>
        [DispId(0x6002000a)]
        bool Eof { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6002000a)] get; }
        /// <summary>
        /// Both masters are returned as Table, so a caller can walk from a table to its master
        /// table through the same interface.
        /// </summary>
        [DispId(0x6002000c)]
        Table ActiveMaster { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6002000c)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(0x6002000d)]
        Table PrimaryMaster { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6002000d)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020018)]
        void Write([In] OrgDbNavEnum Nav = OrgDbNavEnum.ORGDB_NAV_NORMAL);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020019)]
        void Insert([In] OrgDbNavEnum Nav = OrgDbNavEnum.ORGDB_NAV_NORMAL);

        /// <summary>
        /// Returns a Field, so its name, type and SaveCheckErrorMessagePrq can be read after a
        /// failed save.
        /// </summary>
        [DispId(0x6002001b)]
        Field LastSaveErrorField { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6002001b)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        /// <summary>
        /// IndexerName gives the indexer the member name DefaultRecord. The optional bStrict
        /// argument lets a caller write table[] style access with or without it, and the result is
        /// an Array.
        /// </summary>
        [IndexerName("DefaultRecord")]
        [DispId(0x6002001c)]
        Array this[[In, Optional] bool bStrict] { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6002001c)] get; }
        /// <summary>
        /// Has only a setter, so a record can be assigned through this property but not read back
        /// from it.
        /// </summary>
        object Record { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6002001d)] [param: In, MarshalAs(UnmanagedType.Struct)] set; }
        [DispId(0x60020033)]
        Properties Properties { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020033)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        /// <summary>
        /// Declared as a SpecialName get_ method because it takes an argument, so C# calls it as a
        /// method rather than as a DisplayName property.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(0x60020064)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_DisplayName([In] OrgDbDisplayNameEnum Options = OrgDbDisplayNameEnum.ORGDB_DISPLAYNAME_NORMAL);
    }
}

/*
 * Option enums and small interfaces for a JSON serializer, its XML converter and observable
 * collections, grouped by namespace. Three enums are marked [Flags], and in each of them the
 * combined members are the bitwise OR of their parts.
 */
using System;

namespace Newtonsoft.Json
{
    public enum ConstructorHandling
    {
        Default = 0,
        AllowNonPublicDefaultConstructor = 1,
    }

    /// <summary>
    /// IgnoreAndPopulate is 1 | 2, that is 3, carrying both bits. Include is 0 and has no bit, so a
    /// HasFlag test for Include is true on every value.
    /// </summary>
    [Flags]
    public enum DefaultValueHandling
    {
        Include = 0,
        Ignore = 1,
        Populate = 2,
        IgnoreAndPopulate = Ignore | Populate,
    }

    public enum Formatting
    {
        None = 0,
        Indented = 1,
    }

    public interface IJsonLineInfo
    {
        bool HasLineInfo();

        int LineNumber { get; }

        int LinePosition { get; }
    }

    public enum MemberSerialization
    {
        OptOut = 0,
        OptIn = 1,
    }

    public enum MissingMemberHandling
    {
        Ignore = 0,
        Error = 1,
    }

    public enum NullValueHandling
    {
        Include = 0,
        Ignore = 1,
    }

    public enum ObjectCreationHandling
    {
        Auto = 0,
        Reuse = 1,
        Replace = 2,
    }

    [Flags]
    public enum PreserveReferencesHandling
    {
        None = 0,
        Objects = 1,
        Arrays = 2,
        All = Objects | Arrays,
    }

    public enum ReferenceLoopHandling
    {
        Error = 0,
        Ignore = 1,
        Serialize = 2,
    }

    public enum Required
    {
        Default = 0,
        AllowNull = 1,
        Always = 2,
    }

    /// <summary>
    /// All is Objects | Arrays, that is 3, and leaves out the Auto bit 4, so All.HasFlag(Auto) is
    /// false.
    /// </summary>
    [Flags]
    public enum TypeNameHandling
    {
        None = 0,
        Objects = 1,
        Arrays = 2,
        Auto = 4,
        All = Objects | Arrays,
    }
}

namespace Newtonsoft.Json.Converters
{
    /// <summary>
    /// Empty marker interface that IXmlDeclaration and IXmlElement both extend, so either can be
    /// passed where an IXmlNode is taken, as in SetAttributeNode.
    /// </summary>
    internal interface IXmlNode
    {
    }

    internal interface IXmlDeclaration : IXmlNode
    {
        string Version { get; }

        string Encoding { get; set; }

        string Standalone { get; set; }
    }

    internal interface IXmlElement : IXmlNode
    {
        void SetAttributeNode(IXmlNode attribute);

        string GetPrefixOfNamespace(string namespaceURI);
    }

    public enum JsonDateTimeSerializationMode
    {
        Local = 0,
        Utc = 1,
        Unspecified = 2,
        RoundtripKind = 3,
    }
}

namespace Newtonsoft.Json.ObservableSupport
{
    /// <summary>
    /// Adds no members to EventArgs.
    /// </summary>
    public class AddingNewEventArgs : EventArgs
    {
    }

    public delegate void AddingNewEventHandler(object sender, AddingNewEventArgs e);

    /// <summary>
    /// These handlers take plain EventArgs, so subscribers get no change details from the argument
    /// itself.
    /// </summary>
    public delegate void NotifyCollectionChangedEventHandler(object sender, EventArgs e);

    public delegate void PropertyChangingEventHandler(object sender, EventArgs e);

    public interface INotifyCollectionChanged
    {
        event NotifyCollectionChangedEventHandler CollectionChanged;
    }

    public interface INotifyPropertyChanging
    {
        event PropertyChangingEventHandler PropertyChanging;
    }
}

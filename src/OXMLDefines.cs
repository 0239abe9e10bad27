/*
 * Holds shared definitions: the prefixed element names used for a package's document properties,
 * and an enum of the document kinds handled.
 */
namespace OXMLControl
{
    /// <summary>
    /// 定義を行うクラス
    /// </summary>
    public class OXMLDefines
    {
        public OXMLDefines()
        {
        }
        /// <summary>
        /// 文書プロパティのタグ名
        /// </summary>
        public sealed class Properties
        {
            public Properties()
            {
            }
            //文書プロパティー
            public static readonly string Title = "dc:title";
            public static readonly string Subject = "dc:subject";
            public static readonly string Creator = "dc:creator";
            public static readonly string Keywords = "cp:keywords";
            public static readonly string Description = "dc:description";
            public static readonly string Category = "cp:category";
            public static readonly string ContentStatus = "cp:contentStatus";
            public static readonly string LastModifiedBy = "cp:lastModifiedBy";
            public static readonly string Revision = "cp:revision";
            /// <summary>
            /// Created and Modified use the dcterms prefix. Keywords, Category, ContentStatus,
            /// LastModifiedBy and Revision use cp, and the rest use dc. Each string already
            /// includes its prefix.
            /// </summary>
            public static readonly string Created = "dcterms:created";
            public static readonly string Modified = "dcterms:modified";
        }
        /// <summary>
        /// 文書の種類を表す
        /// </summary>
        public enum FileType
        {
            /// <summary>
            /// The members take the values 0 to 3 in order, so Word is default(FileType).
            /// </summary>
            Word,Excel,PPT,None
        }
    }
}

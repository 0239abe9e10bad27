namespace OXMLControl {
    using System;
    
    
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resource() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("OXMLControl.Resource", typeof(Resource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての resource lookup 機能の
        ///   現在のスレッドの CurrentUICulture プロパティをオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   &lt;?xml version=&quot;1.0&quot; encoding=&quot;utf-8&quot; standalone=&quot;yes&quot;?&gt;
        ///&lt;c:chartSpace xmlns:c=&quot;http://schemas.openxmlformats.org/drawingml/2006/chart&quot; xmlns:a=&quot;http://schemas.openxmlformats.org/drawingml/2006/main&quot; xmlns:r=&quot;http://schemas.openxmlformats.org/officeDocument/2006/relationships&quot;&gt;
        ///  &lt;c:date1904 val=&quot;0&quot;/&gt;
        ///  &lt;c:roundedCorners val=&quot;0&quot;/&gt;
        ///  &lt;c:chart&gt;
        ///    &lt;c:title&gt;
        ///      &lt;c:tx&gt;
        ///        &lt;c:strRef&gt;
        ///          &lt;c:f&gt;[001.xlsx]Sheet1!$B$1&lt;/c:f&gt;
        ///          &lt;c:strCache&gt;
        ///            &lt;c:ptCount val=&quot;1&quot;/&gt;
        ///            &lt;c:pt 
        ///   に類似した System.String.0 型の強い型指定の文字列を検索します。
        /// </summary>
        internal static string blankBarChart {
            get {
                return ResourceManager.GetString("blankBarChart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &lt;v:shapetype id=&quot;_x0000_t202&quot; coordsize=&quot;21600,21600&quot; o:spt=&quot;202&quot; path=&quot;m,l,21600r21600,l21600,xe&quot;&gt;
        ///  &lt;v:stroke joinstyle=&quot;miter&quot;/&gt;
        ///  &lt;v:path gradientshapeok=&quot;t&quot; o:connecttype=&quot;rect&quot;/&gt;
        ///&lt;/v:shapetype&gt;
        ///
        ///&lt;v:shape id=&quot;&quot;&gt;
        ///  &lt;v:fill color2=&quot;#FFFFFF&quot;&gt;&lt;/v:fill&gt;
        ///  &lt;v:imagedata o:title=&quot;&quot;/&gt;
        ///  &lt;o:lock v:ext=&quot;edit&quot; aspectratio=&quot;t&quot;/&gt;
        ///&lt;/v:shape&gt; に類似した System.String.0 型の強い型指定の文字列を検索します。
        /// </summary>
        internal static string blankDrawing {
            get {
                return ResourceManager.GetString("blankDrawing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &lt;?xml version=&quot;1.0&quot; encoding=&quot;utf-8&quot; standalone=&quot;yes&quot;?&gt;
        ///&lt;c:chartSpace xmlns:c=&quot;http://schemas.openxmlformats.org/drawingml/2006/chart&quot; xmlns:a=&quot;http://schemas.openxmlformats.org/drawingml/2006/main&quot; xmlns:r=&quot;http://schemas.openxmlformats.org/officeDocument/2006/relationships&quot;&gt;
        ///  &lt;c:date1904 val=&quot;0&quot;/&gt;
        ///  &lt;c:roundedCorners val=&quot;0&quot;/&gt;
        ///  &lt;c:chart&gt;
        ///    &lt;c:title&gt;
        ///      &lt;c:tx&gt;
        ///        &lt;c:strRef&gt;
        ///          &lt;c:f&gt;[001.xlsx]Sheet1!$B$1&lt;/c:f&gt;
        ///          &lt;c:strCache&gt;
        ///            &lt;c:ptCount val=&quot;1&quot;/&gt;
        ///            &lt;c:pt 
        ///   に類似した System.String.0 型の強い型指定の文字列を検索します。
        /// </summary>
        internal static string blankLineChart {
            get {
                return ResourceManager.GetString("blankLineChart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &lt;?xml version=&quot;1.0&quot; encoding=&quot;UTF-8&quot;?&gt;
        ///&lt;p:notes xmlns:a=&quot;http://schemas.openxmlformats.org/drawingml/2006/main&quot; xmlns:r=&quot;http://schemas.openxmlformats.org/officeDocument/2006/relationships&quot; xmlns:p=&quot;http://schemas.openxmlformats.org/presentationml/2006/main&quot;&gt;
        ///  &lt;p:cSld&gt;
        ///    &lt;p:spTree&gt;
        ///      &lt;p:nvGrpSpPr&gt;
        ///        &lt;p:cNvPr id=&quot;1&quot; name=&quot;&quot;/&gt;
        ///        &lt;p:cNvGrpSpPr/&gt;
        ///        &lt;p:nvPr/&gt;
        ///      &lt;/p:nvGrpSpPr&gt;
        ///      &lt;p:grpSpPr&gt;
        ///        &lt;a:xfrm&gt;
        ///          &lt;a:off x=&quot;0&quot; y=&quot;0&quot;/&gt;
        ///          &lt;a:ext cx=&quot;0&quot; cy=&quot;0&quot;/&gt;
        ///          &lt;a:chOff x=&quot;0&quot; y= [文字列を検索...] に類似した System.String.0 型の強い型指定の文字列を検索します。
        /// </summary>
        internal static string blankNotesSlide {
            get {
                return ResourceManager.GetString("blankNotesSlide", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &lt;?xml version=&quot;1.0&quot; encoding=&quot;utf-8&quot; standalone=&quot;yes&quot;?&gt;
        ///&lt;worksheet xmlns=&quot;http://schemas.openxmlformats.org/spreadsheetml/2006/main&quot;&gt;
        ///   &lt;dimension ref=&quot;A1&quot;/&gt;
        ///   &lt;sheetView tabSelected=&quot;1&quot; workbookViewId=&quot;0&quot;&gt;
        ///     &lt;pane xSplit=&quot;0&quot; ySplit=&quot;0&quot; topLeftCell=&quot;A1&quot; activePane=&quot;bottomRight&quot; state=&quot;frozen&quot;/&gt;
        ///   &lt;/sheetView&gt;
        ///   &lt;sheetFormatPr defaultRowHeight=&quot;12&quot;/&gt;
        ///&lt;/worksheet&gt; に類似した System.String.0 型の強い型指定の文字列を検索します。
        /// </summary>
        internal static string blankSheet {
            get {
                return ResourceManager.GetString("blankSheet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   System.Byte[] 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static byte[] blankXlsx {
            get {
                object obj = ResourceManager.GetObject("blankXlsx", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   &lt;p:pic xmlns:a=&quot;http://schemas.openxmlformats.org/drawingml/2006/main&quot; xmlns:r=&quot;http://schemas.openxmlformats.org/officeDocument/2006/relationships&quot; xmlns:p=&quot;http://schemas.openxmlformats.org/presentationml/2006/main&quot;&gt;
        ///  &lt;p:nvPicPr&gt;
        ///    &lt;p:cNvPr id=&quot;0&quot; name=&quot;&quot;&gt;
        ///      &lt;a:hlinkClick r:id=&quot;&quot; action=&quot;ppaction://media&quot;/&gt;
        ///    &lt;/p:cNvPr&gt;
        ///    &lt;p:cNvPicPr preferRelativeResize=&quot;0&quot;&gt;
        ///      &lt;a:picLocks noGrp=&quot;1&quot; noChangeAspect=&quot;1&quot;/&gt;
        ///    &lt;/p:cNvPicPr&gt;
        ///    &lt;p:nvPr&gt;
        ///      &lt;a:wavAudioFile rmr:id=&quot;&quot; name=&quot;&quot; builtIn=&quot;1&quot;/&gt;
        ///      &lt;p:extLst&gt;
        ///        &lt;p:ext uri=&quot;{66 に類似した System.String.0 型の強い型指定の文字列を検索します。
        /// </summary>
        internal static string picNode {
            get {
                return ResourceManager.GetString("picNode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap soundImage {
            get {
                object obj = ResourceManager.GetObject("soundImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   &lt;?xml version=&quot;1.0&quot; encoding=&quot;utf-8&quot; standalone=&quot;yes&quot;?&gt;
        ///&lt;c:chartSpace xmlns:c=&quot;http://schemas.openxmlformats.org/drawingml/2006/chart&quot; xmlns:a=&quot;http://schemas.openxmlformats.org/drawingml/2006/main&quot; xmlns:r=&quot;http://schemas.openxmlformats.org/officeDocument/2006/relationships&quot;&gt;
        ///  &lt;c:date1904 val=&quot;0&quot;/&gt;
        ///  &lt;c:roundedCorners val=&quot;0&quot;/&gt;
        ///  &lt;c:chart&gt;
        ///    &lt;c:title&gt;
        ///   に類似した System.String.0 型の強い型指定の文字列を検索します。
        /// </summary>
        internal static string testChart {
            get {
                return ResourceManager.GetString("testChart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &lt;p:timing xmlns:a=&quot;http://schemas.openxmlformats.org/drawingml/2006/main&quot; xmlns:r=&quot;http://schemas.openxmlformats.org/officeDocument/2006/relationships&quot; xmlns:p=&quot;http://schemas.openxmlformats.org/presentationml/2006/main&quot;&gt;
        ///  &lt;p:extLst&gt;
        ///    &lt;p:ext uri=&quot;{3A86A75C-4F4B-4683-9AE1-C65F6400EC91}&quot;&gt;
        ///      &lt;p14:laserTraceLst xmlns:p14=&quot;http://schemas.microsoft.com/office/powerpoint/2010/main&quot;&gt;
        ///        &lt;p14:tracePtLst&gt;
        ///          &lt;p14:tracePt t=&quot;1668&quot; x=&quot;3252788&quot; y=&quot;249238&quot;/&gt;
        ///          &lt;p14:tracePt t=&quot;1680&quot; x=& [文字列を検索...] に類似した System.String.0 型の強い型指定の文字列を検索します。
        /// </summary>
        internal static string timingNode {
            get {
                return ResourceManager.GetString("timingNode", resourceCulture);
            }
        }
    }
}

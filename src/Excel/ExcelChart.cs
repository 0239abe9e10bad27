/*
 * Attaches charts to worksheets in an existing spreadsheet package by editing the raw XML of its
 * parts. Each public method opens the file named by myFileName, finds the worksheet by sheet name
 * in the workbook XML, and follows the sheet's r:id to its WorksheetPart. CreateBlankDrawingsPart
 * must run before CreateDrawingsPart: it adds the drawing reference and an empty DrawingsPart,
 * which CreateDrawingsPart then fills with one anchor per DrawingInfo, building a ChartPart for
 * each through CreateChart. CreateChart loads a bar or line template and adds one series per
 * ChartInfo row. CreateBlankChartPartTest builds a single bar chart with fixed sample data.
 */
using System;
using DocumentFormat.OpenXml.Packaging;
using System.Xml;
using static OXMLControl.Excel.OXMLDefinesExcel;
using System.IO;

namespace OXMLControl.Excel
{
    /// <summary>
    /// Every method opens and closes the package itself, so no document stays open between calls
    /// and each call sees what earlier calls saved.
    /// </summary>
    public class ExcelChart : ExcelControl
    {
        /// <summary>
        /// Describes one chart for CreateChart; the arrays rowName, rowNameRef, valueRef, color and
        /// the first dimension of value are all indexed by the same series number, so each must be
        /// at least rowName.Length long.
        /// </summary>
        public struct ChartInfo
        {
            public bool validdata;
            /// <summary>
            /// Compared with ChartType.bar and ChartType.line; any other value makes CreateChart
            /// return false before anything is written.
            /// </summary>
            public int type;

            /// <summary>
            /// Written as the text of the first title run in the template, and only when the
            /// template has that c:title path.
            /// </summary>
            public string title;

            /// <summary>
            /// Series display names; series i is created when rowName[i] or rowNameRef[i] is
            /// non-empty, otherwise index i is skipped.
            /// </summary>
            public string[] rowName;
            /// <summary>
            /// Formula text for each series name, placed in c:tx/c:strRef/c:f; its cached value is
            /// rowName[i].
            /// </summary>
            public string[] rowNameRef;

            /// <summary>
            /// Category labels shared by every series; their count sets every category ptCount and
            /// value ptCount, and bounds the second index of value.
            /// </summary>
            public string[] colName;
            /// <summary>
            /// One range formula reused for the c:cat reference of every series.
            /// </summary>
            public string colNameRef;

            /// <summary>
            /// Values indexed [series, category]; entries that parse as NaN are blanked, and
            /// because the array is a reference shared with the caller's struct, the caller's array
            /// sees the blanks too.
            /// </summary>
            public string[,] value;
            /// <summary>
            /// Per-series formula for the numeric range, placed in c:val/c:numRef/c:f.
            /// </summary>
            public string[] valueRef;
            
            /// <summary>
            /// Axis scaling bounds applied only to line charts, and only when the template already
            /// has both c:max and c:min with a val attribute.
            /// </summary>
            public string max;
            public string min;

            /// <summary>
            /// When true each series gets a c:dLbls element with showVal set to 1, so values are
            /// printed on the chart.
            /// </summary>
            public bool labelViewed;

            /// <summary>
            /// When true the line, marker fill and marker outline of series i all take color[i];
            /// color is also used for label text whenever it is non-null.
            /// </summary>
            public bool colorChanged;
            public string[] color;
        }
        /// <summary>
        /// Placement of one chart frame on the sheet; every field is a string copied verbatim into
        /// the drawing XML, so the caller is responsible for its format.
        /// </summary>
        public struct DrawingInfo
        {
            public bool validdata;

            /// <summary>
            /// The from and to values become xdr:col, xdr:colOff, xdr:row and xdr:rowOff; in the
            /// spreadsheet drawing schema col and row are zero-based cell indices and the offsets
            /// are in EMU.
            /// </summary>
            public string fromCol;
            public string fromRow;
            public string fromColOff;
            public string fromRowOff;

            public string toCol;
            public string toRow;
            public string toColOff;
            public string toRowOff;

            /// <summary>
            /// id and name become the cNvPr attributes of the graphic frame.
            /// </summary>
            public string id;
            public string name;

            /// <summary>
            /// Used both as the r:id on the c:chart element and as the relationship id of the new
            /// ChartPart, which is what ties the frame to its chart XML.
            /// </summary>
            public string rid;
        }

        /// <summary>
        /// Only stores the file name through the base class; nothing is opened until a method runs.
        /// </summary>
        public ExcelChart(string _fileName)
            : base(_fileName)
        {
        }

        /// <summary>
        /// Returns false when the sheet, its r:id or its worksheet root can't be found, and throws
        /// when the sheet already has a DrawingsPart, so a second call for the same sheet fails
        /// loudly rather than quietly.
        /// </summary>
        public bool CreateBlankDrawingsPart(string sheetName, string rid)
        {
            // Opened editable; the using block closes the package when the method returns,
            // including on the early false returns.
            using (SpreadsheetDocument sheetDoc = SpreadsheetDocument.Open(myFileName, true))
            {
                WorkbookPart wbPart = sheetDoc.WorkbookPart;

                XmlDocument wbXml = new XmlDocument();
                wbXml.Load(wbPart.GetStream());

                XmlNamespaceManager ns = new XmlNamespaceManager(wbXml.NameTable);
                // The prefix d is bound to the workbook root's own namespace so the XPath below
                // can match its sheet elements, which carry no prefix in the file.
                ns.AddNamespace("d", wbXml.DocumentElement.NamespaceURI);
                ns.AddNamespace("w", NameSpace.worksheet);
                ns.AddNamespace("r", NameSpace.relationships);
                ns.AddNamespace("xdr", NameSpace.drawing);
                ns.AddNamespace("c", NameSpace.chart);

                String request;
                // The sheet name goes through XPathLiteral before it is placed inside the name
                // predicate.
                request = String.Format("//d:sheet[@name={0}]", XPathLiteral(sheetName));
                XmlNode sheetNode;
                sheetNode = wbXml.SelectSingleNode(request, ns);
                if (sheetNode == null)
                {
                    return false;
                }

                XmlAttribute idAttr;
                // The indexer matches the attribute by its written qualified name, so this finds
                // it only when the workbook XML uses the prefix r for the relationships namespace;
                // with any other prefix the method returns false.
                idAttr = sheetNode.Attributes["r:id"];
                if (idAttr == null)
                {
                    return false;
                }

                WorksheetPart wsPart;
                // The id from the workbook is resolved through the workbook part's relationships
                // to the sheet's own part.
                wsPart = (WorksheetPart)wbPart.GetPartById(idAttr.Value);
                if (wsPart == null)
                {
                    return false;
                }

                XmlDocument wsXml = new XmlDocument();
                wsXml.Load(wsPart.GetStream());

                XmlNode wsNode;
                wsNode = wsXml.SelectSingleNode("//w:worksheet", ns);
                if (wsNode == null)
                {
                    return false;
                }

                // Checked before any edit, so the throw leaves the worksheet XML unchanged.
                if (wsPart.DrawingsPart != null)
                {
                    throw (new Exception("Drawings Part already exists on this sheet"));
                }

                XmlNode drawingNode;
                // The new drawing element carries the caller's rid, the same id given to the
                // DrawingsPart below, which is how the worksheet XML points to that part.
                drawingNode = wsXml.CreateElement("drawing", NameSpace.worksheet);
                drawingNode.Attributes.Append(wsXml.CreateAttribute("r:id", NameSpace.relationships));
                drawingNode.Attributes["r:id"].Value = rid;
                // Appended as the last child of the worksheet element.
                wsNode.AppendChild(drawingNode);

                Stream stream;
                // FileMode.Create truncates the part stream, so the saved XML replaces the old
                // content instead of being written over its start.
                stream = wsPart.GetStream(FileMode.Create);
                wsXml.Save(stream);
                
                DrawingsPart drawingPart;
                drawingPart = wsPart.DrawingsPart;
                if (drawingPart != null)
                {
                    return false;
                }
                // Added under rid so the relationship id matches the r:id written into the
                // worksheet XML above.
                drawingPart = wsPart.AddNewPart<DrawingsPart>(rid);

                XmlDocument drawXml = new XmlDocument();
                // The new part's content is the blank drawing template from the resources;
                // CreateDrawingsPart later appends anchors under its xdr:wsDr root.
                drawXml.LoadXml(Resource.blankDrawing);

                stream = drawingPart.GetStream(FileMode.Create);
                drawXml.Save(stream);
            }

            return true;
        }   

        /// <summary>
        /// Requires the DrawingsPart made by CreateBlankDrawingsPart and returns false when it is
        /// missing. info and chartInfo are paired by index, so chartInfo must be at least as long
        /// as info. For each valid entry it appends a twoCellAnchor to the drawing XML and builds a
        /// ChartPart, then saves the drawing XML once after the loop.
        /// </summary>
        public bool CreateDrawingsPart(string sheetName, DrawingInfo[] info, ChartInfo[] chartInfo)
        {
            using (SpreadsheetDocument sheetDoc = SpreadsheetDocument.Open(myFileName, true))
            {
                WorkbookPart wbPart = sheetDoc.WorkbookPart;

                XmlDocument wbXml = new XmlDocument();
                wbXml.Load(wbPart.GetStream());

                XmlNamespaceManager ns = new XmlNamespaceManager(wbXml.NameTable);
                ns.AddNamespace("d", wbXml.DocumentElement.NamespaceURI);
                ns.AddNamespace("w", NameSpace.worksheet);
                ns.AddNamespace("r", NameSpace.relationships);
                ns.AddNamespace("xdr", NameSpace.drawing);
                // The a prefix is registered here, unlike in CreateBlankDrawingsPart, though the
                // lookups in this method use only d, w and xdr.
                ns.AddNamespace("a", NameSpace.drawing2);
                ns.AddNamespace("c", NameSpace.chart);

                String request;
                request = String.Format("//d:sheet[@name={0}]", XPathLiteral(sheetName));
                XmlNode sheetNode;
                sheetNode = wbXml.SelectSingleNode(request, ns);
                if (sheetNode == null)
                {
                    return false;
                }

                XmlAttribute idAttr;
                idAttr = sheetNode.Attributes["r:id"];
                if (idAttr == null)
                {
                    return false;
                }

                WorksheetPart wsPart;
                wsPart = (WorksheetPart)wbPart.GetPartById(idAttr.Value);
                if (wsPart == null)
                {
                    return false;
                }

                XmlDocument wsXml = new XmlDocument();
                wsXml.Load(wsPart.GetStream());

                XmlNode wsNode;
                wsNode = wsXml.SelectSingleNode("//w:worksheet", ns);
                if (wsNode == null)
                {
                    return false;
                }

                DrawingsPart drawingPart;
                drawingPart = wsPart.DrawingsPart;
                // This is the ordering rule between the two public methods: without a prior
                // CreateBlankDrawingsPart the method stops here.
                if (drawingPart == null)
                {
                    return false;
                }

                XmlDocument drawingXml = new XmlDocument();
                drawingXml.Load(drawingPart.GetStream());
                XmlNode drawingNode;
                // Anchors are appended under this root; a drawing part whose XML lacks xdr:wsDr
                // makes the method return false.
                drawingNode = drawingXml.SelectSingleNode("//xdr:wsDr", ns);
                if (drawingNode == null)
                {
                    return false;
                }

                // Entries with validdata false add nothing and their matching chartInfo slot is
                // ignored; for example info = {valid, invalid, valid} creates anchors and charts
                // for indices 0 and 2 only.
                for (int i = 0; i < info.Length; i++)
                {
                    if (info[i].validdata)
                    {
                        XmlNode anchorNode;
                        // A twoCellAnchor pins the frame between the from cell and the to cell, so
                        // the frame resizes with those cells.
                        anchorNode = drawingXml.CreateElement("twoCellAnchor", NameSpace.drawing);
                        drawingNode.AppendChild(anchorNode);
                        XmlNode fromnode;
                        fromnode = drawingXml.CreateElement("from", NameSpace.drawing);
                        anchorNode.AppendChild(fromnode);
                        XmlNode fromCol;
                        fromCol = drawingXml.CreateElement("col", NameSpace.drawing);
                        // The from children are added in the order col, colOff, row, rowOff, which
                        // is the order the drawing schema expects.
                        fromCol.InnerText = info[i].fromCol;
                        fromnode.AppendChild(fromCol);
                        XmlNode fromColOff;
                        fromColOff = drawingXml.CreateElement("colOff", NameSpace.drawing);
                        fromColOff.InnerText = info[i].fromColOff;
                        fromnode.AppendChild(fromColOff);
                        XmlNode fromRow;
                        fromRow = drawingXml.CreateElement("row", NameSpace.drawing);
                        fromRow.InnerText = info[i].fromRow;
                        fromnode.AppendChild(fromRow);
                        XmlNode fromRowOff;
                        fromRowOff = drawingXml.CreateElement("rowOff", NameSpace.drawing);
                        fromRowOff.InnerText = info[i].fromRowOff;
                        fromnode.AppendChild(fromRowOff);
                        XmlNode toNode;
                        toNode = drawingXml.CreateElement("to", NameSpace.drawing);
                        anchorNode.AppendChild(toNode);
                        XmlNode toCol;
                        toCol = drawingXml.CreateElement("col", NameSpace.drawing);
                        toCol.InnerText = info[i].toCol;
                        toNode.AppendChild(toCol);
                        XmlNode toColOff;
                        toColOff = drawingXml.CreateElement("colOff", NameSpace.drawing);
                        toColOff.InnerText = info[i].toColOff;
                        toNode.AppendChild(toColOff);
                        XmlNode toRow;
                        toRow = drawingXml.CreateElement("row", NameSpace.drawing);
                        toRow.InnerText = info[i].toRow;
                        toNode.AppendChild(toRow);
                        XmlNode toRowOff;
                        toRowOff = drawingXml.CreateElement("rowOff", NameSpace.drawing);
                        toRowOff.InnerText = info[i].toRowOff;
                        toNode.AppendChild(toRowOff);

                        XmlNode graphicFramenode;
                        graphicFramenode = drawingXml.CreateElement("graphicFrame", NameSpace.drawing);
                        // The graphic frame always gets an empty macro attribute.
                        graphicFramenode.Attributes.Append(drawingXml.CreateAttribute("macro"));
                        graphicFramenode.Attributes["macro"].Value = "";
                        anchorNode.AppendChild(graphicFramenode);
                        XmlNode nvGraphicFramePr;
                        nvGraphicFramePr = drawingXml.CreateElement("nvGraphicFramePr", NameSpace.drawing);
                        graphicFramenode.AppendChild(nvGraphicFramePr);
                        XmlNode cNvPr;
                        cNvPr = drawingXml.CreateElement("cNvPr", NameSpace.drawing);
                        cNvPr.Attributes.Append(drawingXml.CreateAttribute("id"));
                        cNvPr.Attributes["id"].Value = info[i].id;
                        cNvPr.Attributes.Append(drawingXml.CreateAttribute("name"));
                        cNvPr.Attributes["name"].Value = info[i].name;
                        nvGraphicFramePr.AppendChild(cNvPr);
                        XmlNode cNvGraphicFramePr;
                        cNvGraphicFramePr = drawingXml.CreateElement("cNvGraphicFramePr", NameSpace.drawing);
                        nvGraphicFramePr.AppendChild(cNvGraphicFramePr);
                        XmlNode xfrm;
                        // The transform is filled with zero offset and zero extent; position and
                        // size come from the anchor cells above.
                        xfrm = drawingXml.CreateElement("xfrm", NameSpace.drawing);
                        graphicFramenode.AppendChild(xfrm);
                        XmlNode off;
                        off = drawingXml.CreateElement("off", NameSpace.drawing2);
                        off.Attributes.Append(drawingXml.CreateAttribute("x"));
                        off.Attributes["x"].Value = "0";
                        off.Attributes.Append(drawingXml.CreateAttribute("y"));
                        off.Attributes["y"].Value = "0";
                        xfrm.AppendChild(off);
                        XmlNode ext;
                        ext = drawingXml.CreateElement("ext", NameSpace.drawing2);
                        ext.Attributes.Append(drawingXml.CreateAttribute("cx"));
                        ext.Attributes["cx"].Value = "0";
                        ext.Attributes.Append(drawingXml.CreateAttribute("cy"));
                        ext.Attributes["cy"].Value = "0";
                        xfrm.AppendChild(ext);
                        XmlNode graphic;
                        graphic = drawingXml.CreateElement("graphic", NameSpace.drawing2);
                        graphicFramenode.AppendChild(graphic);
                        XmlNode graphicData;
                        graphicData = drawingXml.CreateElement("graphicData", NameSpace.drawing2);
                        graphicData.Attributes.Append(drawingXml.CreateAttribute("uri"));
                        // The graphicData uri is set to the chart namespace, which marks the
                        // frame's payload as a chart.
                        graphicData.Attributes["uri"].Value = NameSpace.chart;
                        graphic.AppendChild(graphicData);
                        XmlNode chart;
                        chart = drawingXml.CreateElement("chart", NameSpace.chart);
                        // Explicit xmlns declarations for c and r are written on the chart element
                        // itself as well as the namespaced r:id attribute.
                        chart.Attributes.Append(drawingXml.CreateAttribute("xmlns:c"));
                        chart.Attributes["xmlns:c"].Value = NameSpace.chart;
                        chart.Attributes.Append(drawingXml.CreateAttribute("xmlns:r"));
                        chart.Attributes["xmlns:r"].Value = NameSpace.relationships;
                        chart.Attributes.Append(drawingXml.CreateAttribute("r:id", NameSpace.relationships));
                        // info[i].rid must differ between entries so that each c:chart element
                        // resolves to its own ChartPart.
                        chart.Attributes["r:id"].Value = info[i].rid;
                        graphicData.AppendChild(chart);
                        XmlNode clientData;
                        clientData = drawingXml.CreateElement("clientData", NameSpace.drawing);
                        anchorNode.AppendChild(clientData);

                        ChartPart chartPart;
                        // The chart part is a child of the drawing part, so its relationship id
                        // lives in the drawing part's relationships, not the worksheet's.
                        chartPart = drawingPart.AddNewPart<ChartPart>(info[i].rid);
                        if (!this.CreateChart(chartPart, chartInfo[i]))
                        {
                            // 作れなかったグラフのパートは残さない
                            drawingPart.DeletePart(chartPart);
                            // Only this entry's chart part is removed here; the drawing XML built
                            // so far is not saved, because the save below the loop is skipped by
                            // this return.
                            return false;
                        }
                    }
                }

                Stream stream;
                // The drawing XML is saved only after every valid entry has produced its chart.
                stream = drawingPart.GetStream(FileMode.Create);
                drawingXml.Save(stream);
            }

            return true;
        }

        /// <summary>
        /// Loads the bar or line template, sets the title, inserts one c:ser per non-empty row and,
        /// for line charts, the axis bounds, then saves into chartPart. Returns false for an
        /// unsupported type or a template lacking the expected chart element; in those cases
        /// nothing has been written to the part.
        /// </summary>
        private bool CreateChart(ChartPart chartPart, ChartInfo info)
        {
            XmlDocument chartXml = new XmlDocument();
            if (info.type == ChartType.bar)
            {
                chartXml.LoadXml(Resource.blankBarChart);
            }else if (info.type == ChartType.line)
            {
                chartXml.LoadXml(Resource.blankLineChart);
            }else
            {
                return false;
            }

            XmlNamespaceManager ns = new XmlNamespaceManager(chartXml.NameTable);
            // d is bound to the template's root namespace; the XPath lookups below use the c and a
            // prefixes.
            ns.AddNamespace("d", chartXml.DocumentElement.NamespaceURI);
            ns.AddNamespace("w", NameSpace.worksheet);
            ns.AddNamespace("r", NameSpace.relationships);
            ns.AddNamespace("xdr", NameSpace.drawing);
            ns.AddNamespace("a", NameSpace.drawing2);
            ns.AddNamespace("c", NameSpace.chart);
            
            XmlNode titleNode;
            // The title is replaced only inside the template's first rich-text run; if the
            // template has no such path the title stays as the template has it.
            titleNode = chartXml.SelectSingleNode("//c:chart/c:title/c:tx/c:rich/a:p/a:r/a:t", ns);
            if (titleNode != null)
            {
                titleNode.InnerText = info.title;
            }
            
            XmlNode mainChartNode = null;
            // The element that receives the series depends on the type: c:barChart for bar,
            // c:lineChart for line.
            if (info.type == ChartType.bar)
            {
                mainChartNode = chartXml.SelectSingleNode("//c:barChart", ns);
            }else if (info.type == ChartType.line)
            {
                mainChartNode = chartXml.SelectSingleNode("//c:lineChart", ns);
            }
            if (mainChartNode == null)
            {
                return false;
            }
            for (int i = 0; i < info.rowName.Length; i++)
            {
                // Example: rowName = {"A", "", "C"} with rowNameRef = {"", "", ""} creates series
                // for i = 0 and i = 2 only, and their idx and order values stay 0 and 2, leaving a
                // gap at 1.
                if (info.rowName[i]!="" || info.rowNameRef[i] != "")
                {
                    XmlNode serNode;
                    serNode = chartXml.CreateElement("ser", NameSpace.chart);
                    // 系列はaxIdより前に並べる
                    mainChartNode.InsertBefore(serNode, mainChartNode.SelectSingleNode("c:axId", ns));

                    XmlNode idxNode, orderNode;
                    idxNode = chartXml.CreateElement("idx", NameSpace.chart);
                    idxNode.Attributes.Append(chartXml.CreateAttribute("val"));
                    // idx and order both take the row index, so the order of series in the chart
                    // follows the order of rows in ChartInfo.
                    idxNode.Attributes["val"].Value = i.ToString();
                    serNode.AppendChild(idxNode);
                    orderNode = chartXml.CreateElement("order", NameSpace.chart);
                    orderNode.Attributes.Append(chartXml.CreateAttribute("val"));
                    orderNode.Attributes["val"].Value = i.ToString();
                    serNode.AppendChild(orderNode);

                    XmlNode txNode, strRefNode, fNode, strCacheNode, ptCountNode1, ptNode1, vNode1;
                    // The series name is stored as a reference formula plus a one-point string
                    // cache holding rowName[i], so a reader can show the name without
                    // recalculating.
                    txNode = chartXml.CreateElement("tx", NameSpace.chart);
                    serNode.AppendChild(txNode);
                    strRefNode = chartXml.CreateElement("strRef", NameSpace.chart);
                    txNode.AppendChild(strRefNode);
                    fNode = chartXml.CreateElement("f", NameSpace.chart);
                    fNode.InnerText = info.rowNameRef[i];
                    strRefNode.AppendChild(fNode);
                    strCacheNode = chartXml.CreateElement("strCache", NameSpace.chart);
                    strRefNode.AppendChild(strCacheNode);
                    ptCountNode1 = chartXml.CreateElement("ptCount", NameSpace.chart);
                    ptCountNode1.Attributes.Append(chartXml.CreateAttribute("val"));
                    // The name cache always has exactly one point.
                    ptCountNode1.Attributes["val"].Value = "1";
                    strCacheNode.AppendChild(ptCountNode1);
                    ptNode1 = chartXml.CreateElement("pt", NameSpace.chart);
                    ptNode1.Attributes.Append(chartXml.CreateAttribute("idx"));
                    ptNode1.Attributes["idx"].Value = "0";
                    strCacheNode.AppendChild(ptNode1);
                    vNode1 = chartXml.CreateElement("v", NameSpace.chart);
                    vNode1.InnerText = info.rowName[i];
                    ptNode1.AppendChild(vNode1);

                    // The colour is written three times: on the series line, on the marker fill
                    // and on the marker outline.
                    if (info.colorChanged)
                    {
                        XmlNode spPrNode, lnNode, solidFillNode, srgbClrNode, markerNode, spPrNode2,
                            solidFillNode2, srgbClrNode2, lnNode2, solidFillNode3, srgbClrNode3;
                        spPrNode = chartXml.CreateElement("spPr", NameSpace.chart);
                        serNode.AppendChild(spPrNode);
                        lnNode = chartXml.CreateElement("ln", NameSpace.drawing2);
                        spPrNode.AppendChild(lnNode);
                        solidFillNode = chartXml.CreateElement("solidFill", NameSpace.drawing2);
                        lnNode.AppendChild(solidFillNode);
                        srgbClrNode = chartXml.CreateElement("srgbClr", NameSpace.drawing2);
                        srgbClrNode.Attributes.Append(chartXml.CreateAttribute("val"));
                        // color[i] is copied as the srgbClr val, so it must already be in that
                        // attribute's hexadecimal RGB form.
                        srgbClrNode.Attributes["val"].Value = info.color[i];
                        solidFillNode.AppendChild(srgbClrNode);

                        markerNode = chartXml.CreateElement("marker", NameSpace.chart);
                        serNode.AppendChild(markerNode);
                        spPrNode2 = chartXml.CreateElement("spPr", NameSpace.chart);
                        markerNode.AppendChild(spPrNode2);
                        solidFillNode2 = chartXml.CreateElement("solidFill", NameSpace.drawing2);
                        spPrNode2.AppendChild(solidFillNode2);
                        srgbClrNode2 = chartXml.CreateElement("srgbClr", NameSpace.drawing2);
                        srgbClrNode2.Attributes.Append(chartXml.CreateAttribute("val"));
                        srgbClrNode2.Attributes["val"].Value = info.color[i];
                        solidFillNode2.AppendChild(srgbClrNode2);
                        lnNode2 = chartXml.CreateElement("ln", NameSpace.drawing2);
                        spPrNode2.AppendChild(lnNode2);
                        solidFillNode3 = chartXml.CreateElement("solidFill", NameSpace.drawing2);
                        lnNode2.AppendChild(solidFillNode3);
                        srgbClrNode3 = chartXml.CreateElement("srgbClr", NameSpace.drawing2);
                        srgbClrNode3.Attributes.Append(chartXml.CreateAttribute("val"));
                        srgbClrNode3.Attributes["val"].Value = info.color[i];
                        solidFillNode3.AppendChild(srgbClrNode3);

                    }

                    // The data-label element is added after spPr and marker and before cat,
                    // keeping the series children in sequence.
                    if (info.labelViewed)
                    {
                        XmlNode dLblsNode;
                        dLblsNode = chartXml.CreateElement("dLbls", NameSpace.chart);
                        serNode.AppendChild(dLblsNode);
                        XmlNode txPr, bodyPr, lstStyle, p, pPr, defRpr, solidFill, srgbClr, endParaRPr, showVal;
                        // Label text formatting is emitted only when a colour array exists, and it
                        // then uses color[i] even if colorChanged is false.
                        if (info.color != null)
                        {
                            txPr = chartXml.CreateElement("txPr", NameSpace.chart);
                            dLblsNode.AppendChild(txPr);
                            bodyPr = chartXml.CreateElement("bodyPr", NameSpace.drawing2);
                            txPr.AppendChild(bodyPr);
                            lstStyle = chartXml.CreateElement("lstStyle", NameSpace.drawing2);
                            txPr.AppendChild(lstStyle);
                            p = chartXml.CreateElement("p", NameSpace.drawing2);
                            txPr.AppendChild(p);
                            pPr = chartXml.CreateElement("pPr", NameSpace.drawing2);
                            p.AppendChild(pPr);
                            defRpr = chartXml.CreateElement("defRPr", NameSpace.drawing2);
                            defRpr.Attributes.Append(chartXml.CreateAttribute("baseline"));
                            // baseline 0 keeps the label text on the normal baseline, neither
                            // raised nor lowered.
                            defRpr.Attributes["baseline"].Value = "0";
                            pPr.AppendChild(defRpr);
                            solidFill = chartXml.CreateElement("solidFill", NameSpace.drawing2);
                            defRpr.AppendChild(solidFill);
                            srgbClr = chartXml.CreateElement("srgbClr", NameSpace.drawing2);
                            srgbClr.Attributes.Append(chartXml.CreateAttribute("val"));
                            srgbClr.Attributes["val"].Value = info.color[i];
                            solidFill.AppendChild(srgbClr);
                            endParaRPr = chartXml.CreateElement("endParaRPr", NameSpace.drawing2);
                            endParaRPr.Attributes.Append(chartXml.CreateAttribute("lang"));
                            // The language tag on the end-of-paragraph run properties is fixed to
                            // ja-JP.
                            endParaRPr.Attributes["lang"].Value = "ja-JP";
                            p.AppendChild(endParaRPr);
                        }
                        // showVal is always added when labels are on, whether or not text
                        // formatting was written.
                        showVal = chartXml.CreateElement("showVal", NameSpace.chart);
                        showVal.Attributes.Append(chartXml.CreateAttribute("val"));
                        showVal.Attributes["val"].Value = "1";
                        dLblsNode.AppendChild(showVal);

                    }


                    XmlNode catNode, strRefCatNode, fCatNode, strCacheCatNode, ptCountCatNode;
                    // Every series gets the same category reference and cache, built from
                    // colNameRef and colName.
                    catNode = chartXml.CreateElement("cat", NameSpace.chart);
                    serNode.AppendChild(catNode);
                    strRefCatNode = chartXml.CreateElement("strRef", NameSpace.chart);
                    catNode.AppendChild(strRefCatNode);
                    fCatNode = chartXml.CreateElement("f", NameSpace.chart);
                    fCatNode.InnerText = info.colNameRef;
                    strRefCatNode.AppendChild(fCatNode);
                    strCacheCatNode = chartXml.CreateElement("strCache", NameSpace.chart);
                    strRefCatNode.AppendChild(strCacheCatNode);
                    ptCountCatNode = chartXml.CreateElement("ptCount", NameSpace.chart);
                    ptCountCatNode.Attributes.Append(chartXml.CreateAttribute("val"));
                    // Example: colName = {"Q1", "Q2", "Q3"} gives ptCount val 3 and pt elements
                    // with idx 0, 1 and 2.
                    ptCountCatNode.Attributes["val"].Value = info.colName.Length.ToString();
                    strCacheCatNode.AppendChild(ptCountCatNode);
                    for (int j = 0; j < info.colName.Length; j++)
                    {
                        XmlNode ptCatNode, vCatNode;
                        ptCatNode = chartXml.CreateElement("pt", NameSpace.chart);
                        ptCatNode.Attributes.Append(chartXml.CreateAttribute("idx"));
                        ptCatNode.Attributes["idx"].Value = j.ToString();
                        strCacheCatNode.AppendChild(ptCatNode);

                        vCatNode = chartXml.CreateElement("v", NameSpace.chart);
                        vCatNode.InnerText = info.colName[j];
                        ptCatNode.AppendChild(vCatNode);
                    }

                    XmlNode valNode, numRefNode, fValNode, numCacheNode, formatCodeNode, ptCountNode3;
                    // The value cache has as many points as there are category labels, so every
                    // value row must have at least colName.Length columns.
                    valNode = chartXml.CreateElement("val", NameSpace.chart);
                    serNode.AppendChild(valNode);
                    numRefNode = chartXml.CreateElement("numRef", NameSpace.chart);
                    valNode.AppendChild(numRefNode);
                    fValNode = chartXml.CreateElement("f", NameSpace.chart);
                    fValNode.InnerText = info.valueRef[i];
                    numRefNode.AppendChild(fValNode);
                    numCacheNode = chartXml.CreateElement("numCache", NameSpace.chart);
                    numRefNode.AppendChild(numCacheNode);
                    formatCodeNode = chartXml.CreateElement("formatCode", NameSpace.chart);
                    // Line charts get an Excel number format with two decimals and red,
                    // parenthesised negatives; bar charts use General.
                    if (info.type == ChartType.line)
                    {
                        formatCodeNode.InnerText = @"0.00_);[Red]\(0.00\)";
                    }
                    else
                    {
                        formatCodeNode.InnerText = "General";
                    }
                    numCacheNode.AppendChild(formatCodeNode);
                    ptCountNode3 = chartXml.CreateElement("ptCount", NameSpace.chart);
                    ptCountNode3.Attributes.Append(chartXml.CreateAttribute("val"));
                    ptCountNode3.Attributes["val"].Value = info.colName.Length.ToString();
                    numCacheNode.AppendChild(ptCountNode3);
                    for (int j = 0; j < info.colName.Length; j++)
                    {
                        XmlNode ptValNode, vValNode;
                        ptValNode = chartXml.CreateElement("pt", NameSpace.chart);
                        ptValNode.Attributes.Append(chartXml.CreateAttribute("idx"));
                        ptValNode.Attributes["idx"].Value = j.ToString();
                        numCacheNode.AppendChild(ptValNode);

                        vValNode = chartXml.CreateElement("v", NameSpace.chart);
                        double parseTest = 0;
                        // Only strings that parse to NaN are cleared, so a cell like "NaN" is
                        // written as an empty v element; ordinary numbers and non-numeric text
                        // pass through unchanged.
                        if (double.TryParse(info.value[i, j], out parseTest) && double.IsNaN(parseTest))
                        {
                            info.value[i, j] = "";
                        }
                        vValNode.InnerText = info.value[i, j];
                        ptValNode.AppendChild(vValNode);
                    }
                }
            }

            // Axis bounds are applied only to line charts.
            if(info.type == ChartType.line)
            {
                XmlNode maxValueNode, minValueNode;

                maxValueNode = chartXml.SelectSingleNode("//c:chart/c:plotArea/c:valAx/c:scaling/c:max", ns);
                minValueNode = chartXml.SelectSingleNode("//c:chart/c:plotArea/c:valAx/c:scaling/c:min", ns);
                if(maxValueNode!=null && minValueNode != null)
                {
                    XmlAttribute maxValueNodeV, minValueNodeV;
                    maxValueNodeV = maxValueNode.Attributes["val"];
                    minValueNodeV = minValueNode.Attributes["val"];
                    // Both attributes must exist; if either bound is missing in the template,
                    // neither max nor min is set.
                    if (maxValueNodeV != null && minValueNodeV != null)
                    {
                        maxValueNode.Attributes["val"].Value = info.max;
                        minValueNode.Attributes["val"].Value = info.min;
                    }
                }
            }

            Stream stream;
            // FileMode.Create replaces any earlier content of the chart part with this document.
            stream = chartPart.GetStream(FileMode.Create);
            chartXml.Save(stream);

            return true;
        }

        //sample用
        public bool CreateBlankChartPartTest(string sheetName, string rid)
        {
            // Builds a complete single-series bar chart on the named sheet with fixed sample
            // references and values. Unlike CreateBlankDrawingsPart it neither throws nor fails
            // when the sheet already has a drawing part; it reuses that part and overwrites its
            // XML with the blank drawing template. The same rid is used for the
            // worksheet-to-drawing relationship and for the drawing-to-chart relationship, which
            // can coexist because they belong to different source parts.
            using (SpreadsheetDocument sheetDoc = SpreadsheetDocument.Open(myFileName, true))
            {
                WorkbookPart wbPart = sheetDoc.WorkbookPart;

                XmlDocument wbXml = new XmlDocument();
                wbXml.Load(wbPart.GetStream());

                XmlNamespaceManager ns = new XmlNamespaceManager(wbXml.NameTable);
                ns.AddNamespace("d", wbXml.DocumentElement.NamespaceURI);
                ns.AddNamespace("w", NameSpace.worksheet);
                ns.AddNamespace("r", NameSpace.relationships);
                ns.AddNamespace("xdr", NameSpace.drawing);
                ns.AddNamespace("c", NameSpace.chart);

                String request;
                request = String.Format("//d:sheet[@name={0}]", XPathLiteral(sheetName));
                XmlNode sheetNode;
                sheetNode = wbXml.SelectSingleNode(request, ns);
                if (sheetNode == null)
                {
                    return false;
                }

                XmlAttribute idAttr;
                // As in the other methods, the r:id lookup depends on the workbook using the
                // prefix r.
                idAttr = sheetNode.Attributes["r:id"];
                if (idAttr == null)
                {
                    return false;
                }

                WorksheetPart wsPart;
                wsPart = (WorksheetPart)wbPart.GetPartById(idAttr.Value);
                if (wsPart == null)
                {
                    return false;
                }

                XmlDocument wsXml = new XmlDocument();
                wsXml.Load(wsPart.GetStream());

                XmlNode wsNode;
                wsNode = wsXml.SelectSingleNode("//w:worksheet", ns);
                if (wsNode == null)
                {
                    return false;
                }

                XmlNode drawingNode;
                drawingNode = wsXml.CreateElement("drawing", NameSpace.worksheet);
                drawingNode.Attributes.Append(wsXml.CreateAttribute("r:id", NameSpace.relationships));
                drawingNode.Attributes["r:id"].Value = rid;
                // A drawing element is appended even if the worksheet already has one.
                wsNode.AppendChild(drawingNode);

                Stream stream;
                stream = wsPart.GetStream(FileMode.Create);
                wsXml.Save(stream);

                DrawingsPart drawingPart;
                drawingPart = wsPart.DrawingsPart;
                // An existing DrawingsPart is kept, so in that case the drawing element above may
                // carry an id that differs from the existing part's relationship id.
                if (drawingPart == null)
                {
                    drawingPart = wsPart.AddNewPart<DrawingsPart>(rid);
                }

                XmlDocument drawXml = new XmlDocument();
                drawXml.LoadXml(Resource.blankDrawing);

                // The drawing XML is always replaced by the blank template, removing any anchors
                // it held.
                stream = drawingPart.GetStream(FileMode.Create);
                drawXml.Save(stream);


                ChartPart chartPart;
                // The chart part is added under the same rid as the drawing part, but in the
                // drawing part's own relationships.
                chartPart = drawingPart.AddNewPart<ChartPart>(rid);

                XmlDocument chartXml = new XmlDocument();
                chartXml.LoadXml(Resource.blankBarChart);

                XmlNode barChartNode;
                // If the template lacks c:barChart the method returns false after the worksheet
                // and drawing XML have already been saved.
                barChartNode = chartXml.SelectSingleNode("//c:barChart", ns);
                if (barChartNode == null)
                {
                    return false;
                }

                XmlNode serNode;
                serNode = chartXml.CreateElement("ser", NameSpace.chart);
                // 系列はaxIdより前に並べる
                barChartNode.InsertBefore(serNode, barChartNode.SelectSingleNode("c:axId", ns));

                XmlNode idxNode, orderNode;
                idxNode = chartXml.CreateElement("idx", NameSpace.chart);
                idxNode.Attributes.Append(chartXml.CreateAttribute("val"));
                // A single series, so idx and order are both 0.
                idxNode.Attributes["val"].Value = "0";
                serNode.AppendChild(idxNode);
                orderNode = chartXml.CreateElement("order", NameSpace.chart);
                orderNode.Attributes.Append(chartXml.CreateAttribute("val"));
                orderNode.Attributes["val"].Value = "0";
                serNode.AppendChild(orderNode);

                XmlNode txNode, strRefNode, fNode, strCacheNode, ptCountNode1, ptNode1, vNode1;
                txNode = chartXml.CreateElement("tx", NameSpace.chart);
                serNode.AppendChild(txNode);
                strRefNode = chartXml.CreateElement("strRef", NameSpace.chart);
                txNode.AppendChild(strRefNode);
                fNode = chartXml.CreateElement("f", NameSpace.chart);
                // The series name, categories and values all refer to fixed ranges on a sheet
                // named Sheet1, regardless of sheetName.
                fNode.InnerText = "Sheet1!$B$3";
                strRefNode.AppendChild(fNode);
                strCacheNode = chartXml.CreateElement("strCache", NameSpace.chart);
                strRefNode.AppendChild(strCacheNode);
                ptCountNode1 = chartXml.CreateElement("ptCount", NameSpace.chart);
                ptCountNode1.Attributes.Append(chartXml.CreateAttribute("val"));
                ptCountNode1.Attributes["val"].Value = "1";
                strCacheNode.AppendChild(ptCountNode1);
                ptNode1 = chartXml.CreateElement("pt", NameSpace.chart);
                ptNode1.Attributes.Append(chartXml.CreateAttribute("idx"));
                ptNode1.Attributes["idx"].Value = "0";
                strCacheNode.AppendChild(ptNode1);
                vNode1 = chartXml.CreateElement("v", NameSpace.chart);
                // The cached series name is a fixed sample label.
                vNode1.InnerText = "1月";
                ptNode1.AppendChild(vNode1);

                XmlNode catNode, strRefCatNode, fCatNode, strCacheCatNode, ptCountCatNode;
                catNode = chartXml.CreateElement("cat", NameSpace.chart);
                serNode.AppendChild(catNode);
                strRefCatNode = chartXml.CreateElement("strRef", NameSpace.chart);
                catNode.AppendChild(strRefCatNode);
                fCatNode = chartXml.CreateElement("f", NameSpace.chart);
                fCatNode.InnerText = "Sheet1!$C$2:$E$2";
                strRefCatNode.AppendChild(fCatNode);
                strCacheCatNode = chartXml.CreateElement("strCache", NameSpace.chart);
                strRefCatNode.AppendChild(strCacheCatNode);
                ptCountCatNode = chartXml.CreateElement("ptCount", NameSpace.chart);
                ptCountCatNode.Attributes.Append(chartXml.CreateAttribute("val"));
                // Three categories, matching the three pt elements the loop below creates.
                ptCountCatNode.Attributes["val"].Value = "3";
                strCacheCatNode.AppendChild(ptCountCatNode);
                string catStr = "";
                for (int i = 0; i < 3; i++)
                {
                    // The label is chosen by index: i = 0 and i = 1 take their own labels and
                    // every other index takes the third.
                    if (i == 0)
                    {
                        catStr = "りんご";
                    }
                    else if (i == 1)
                    {
                        catStr = "みかん";
                    }
                    else
                    {
                        catStr = "バナナ";
                    }
                    XmlNode ptCatNode, vCatNode;
                    ptCatNode = chartXml.CreateElement("pt", NameSpace.chart);
                    ptCatNode.Attributes.Append(chartXml.CreateAttribute("idx"));
                    ptCatNode.Attributes["idx"].Value = i.ToString();
                    strCacheCatNode.AppendChild(ptCatNode);

                    vCatNode = chartXml.CreateElement("v", NameSpace.chart);
                    vCatNode.InnerText = catStr;
                    ptCatNode.AppendChild(vCatNode);
                }


                XmlNode valNode, numRefNode, fValNode, numCacheNode, formatCodeNode, ptCountNode3;
                valNode = chartXml.CreateElement("val", NameSpace.chart);
                serNode.AppendChild(valNode);
                numRefNode = chartXml.CreateElement("numRef", NameSpace.chart);
                valNode.AppendChild(numRefNode);
                fValNode = chartXml.CreateElement("f", NameSpace.chart);
                fValNode.InnerText = "Sheet1!$C$3:$E$3";
                numRefNode.AppendChild(fValNode);
                numCacheNode = chartXml.CreateElement("numCache", NameSpace.chart);
                numRefNode.AppendChild(numCacheNode);
                formatCodeNode = chartXml.CreateElement("formatCode", NameSpace.chart);
                // The sample values use the General number format.
                formatCodeNode.InnerText = "General";
                numCacheNode.AppendChild(formatCodeNode);
                ptCountNode3 = chartXml.CreateElement("ptCount", NameSpace.chart);
                ptCountNode3.Attributes.Append(chartXml.CreateAttribute("val"));
                // Three values, matching the three categories.
                ptCountNode3.Attributes["val"].Value = "3";
                numCacheNode.AppendChild(ptCountNode3);
                string valStr = "";
                for (int i = 0; i < 3; i++)
                {
                    if (i == 0)
                    {
                        // Example: the loop writes 10, 50 and 100 as points idx 0, 1 and 2.
                        valStr = "10";
                    }
                    else if (i == 1)
                    {
                        valStr = "50";
                    }
                    else
                    {
                        valStr = "100";
                    }
                    XmlNode ptValNode, vValNode;
                    ptValNode = chartXml.CreateElement("pt", NameSpace.chart);
                    ptValNode.Attributes.Append(chartXml.CreateAttribute("idx"));
                    ptValNode.Attributes["idx"].Value = i.ToString();
                    numCacheNode.AppendChild(ptValNode);

                    vValNode = chartXml.CreateElement("v", NameSpace.chart);
                    vValNode.InnerText = valStr;
                    ptValNode.AppendChild(vValNode);
                }

                // The chart XML is saved last; the using block then closes the package.
                stream = chartPart.GetStream(FileMode.Create);
                chartXml.Save(stream);
            }

            return true;
        }
    }
}

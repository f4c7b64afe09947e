using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Arction.LightningChartUltimate;
using Arction.LightningChartUltimate.SeriesXY;
using Arction.LightningChartUltimate.Axes;
using System.Drawing.Imaging;

namespace DataAnalysis
{
    public partial class DataAnalysisMainForm : Form
    {
        /// <summary>
        /// Builds one bar series per Algo ID from the "Criteria Average" column and saves the chart
        /// as an image. Returns the result of SaveToFile. Rows whose Algo ID is not an integer are
        /// skipped.
        /// </summary>
        private bool createHistogramImage(DataTable inputTable, string graphName, int binSize, string filePath) {
            double histogramMin = 0f;
            double histogramMax = 0f;
            bool minVerified = false;
            bool maxVerified = false;

            SortedDictionary<int, SortedDictionary<int, int>> histogramData = new SortedDictionary<int, SortedDictionary<int, int>>();

            foreach (DataRow inputRow in inputTable.Rows) {
                // Determine which criteria (algo number) this row is part of.
                // Integers here in order to prevent values being split between slightly lower/higher decimals.
                // E.g. the value '16.1' happened at least once in testing at '16.00000000137' resulting in two bars representing essentially the same value.
                int algoID;
                if (Int32.TryParse(inputRow["Algo ID"].ToString(), out algoID)) {
                    // Make sure we have a data set for this criteria
                    if (!histogramData.ContainsKey(algoID)) {
                        // The algo entry is added before its average is parsed. An algo with no
                        // parsable averages still gets a series and legend entry, but no bars.
                        histogramData.Add(algoID, new SortedDictionary<int, int>());
                    }

                    // Turn the raw data into BIN's so multiple similar values will add to the same bar (making them thicker and easier to read)
                    double criteriaAverage;
                    if (Double.TryParse(inputRow["Criteria Average"].ToString(), out criteriaAverage)) {
                        // Rounds down onto a multiple of binSize, so 37.8 with binSize 5 gives 7.56,
                        // then 7, then bin 35, and -7 gives bin -10. The bar label later shows this
                        // as "35 ~ 40".
                        int bin = (int)Math.Floor(criteriaAverage / binSize) * binSize;
                        // Make sure we have a data bucket for this value
                        if (!histogramData[algoID].ContainsKey(bin)) {
                            histogramData[algoID].Add(bin, 0);
                        }
                        histogramData[algoID][bin]++;

                        // keep track of min/max values so we know where the bars will be located so we can set the graph's ranges.
                        if (!minVerified || bin < histogramMin) {
                            histogramMin = bin;
                            minVerified = true;
                        }
                        if (!maxVerified || bin > histogramMax) {
                            histogramMax = bin;
                            maxVerified = true;
                        }
                    }
                }
            }

            // The nudge step is 1/50 of the span between the lowest and highest bins, so bins from
            // 0 to 100 give a step of 2. When only one bin exists, or no value parsed, the span is
            // taken as 1 and the step is 0.02.
            double visibleGap = histogramMax == histogramMin ? 1 : histogramMax - histogramMin;
            visibleGap /= 50.0;
            // Track values used for the Criteria Average values in this graph to avoid overlapping bars
            HashSet<double> existingAvg = new HashSet<double>();

            // setup lightning chart to output image.
            LightningChartUltimate drawingCanvas = new LightningChartUltimate(DataAnalysisMainForm.LIGHTNING_CHART_ULTIMATE_LICENSE_STR);
            drawingCanvas.BeginUpdate();
            drawingCanvas.ActiveView = ActiveView.ViewXY;
            drawingCanvas.SetBounds(0, 0, 800, 600);
            drawingCanvas.Title.Text = "";
            drawingCanvas.ViewXY.BarViewOptions.Grouping = BarsGrouping.ByLocation;
            drawingCanvas.ViewXY.XAxes[0].ValueType = AxisValueType.Number;
            drawingCanvas.ViewXY.XAxes[0].AutoDivSpacing = false;
            drawingCanvas.ViewXY.XAxes[0].MajorDiv = 10;
            drawingCanvas.ViewXY.XAxes[0].MinorDivTickStyle.Visible = false;
            drawingCanvas.ViewXY.XAxes[0].Title.Text = graphName;
            drawingCanvas.ViewXY.XAxes[0].Title.Font = new System.Drawing.Font("Arial", 12F);
            drawingCanvas.ViewXY.YAxes[0].MinorDivTickStyle.Visible = false;
            drawingCanvas.ViewXY.YAxes[0].Title.Text = "Count";
            drawingCanvas.ViewXY.YAxes[0].Title.Font = new System.Drawing.Font("Arial", 12F);
            drawingCanvas.ViewXY.LegendBox.SeriesTitleFont = new Font("Arial", 8F);
            drawingCanvas.ViewXY.LegendBox.ShowCheckboxes = false;
            drawingCanvas.ViewXY.LegendBox.Shadow.Visible = false;
            drawingCanvas.ViewXY.LegendBox.UseSeriesTitlesColors = true;
            drawingCanvas.ViewXY.LegendBox.Fill.GradientColor = ChartTools.CalcGradient(drawingCanvas.ViewXY.LegendBox.Fill.Color, Color.WhiteSmoke, 10);
            drawingCanvas.ViewXY.LegendBox.Layout = LegendBoxLayout.Grid;
            drawingCanvas.ViewXY.LegendBox.Position = LegendBoxPosition.RightTop;
            // Create a series for each criteria 
            List<int> algoKeys = histogramData.Keys.ToList();
            foreach (int algoKey in algoKeys) {
                BarSeries tempSeries = new BarSeries(drawingCanvas.ViewXY, drawingCanvas.ViewXY.XAxes[0], drawingCanvas.ViewXY.YAxes[0]);
                tempSeries.BarThickness = 10;
                tempSeries.Title.Text = "";
                // Algo -1 gets no title prefix and no palette colour, so it keeps the series'
                // default fill. Other algos cycle through the palette by their sorted position.
                if (algoKey != -1) {
                    tempSeries.Title.Text += "Algo " + algoKey + ", ";
                    tempSeries.Fill.Color = DefaultColors.SeriesForBlackBackground[algoKeys.IndexOf(algoKey) % DefaultColors.SeriesForBlackBackground.Length];
                }
                // for simpler seeing of bar edges
                tempSeries.Fill.GradientColor = tempSeries.Fill.Color;
                tempSeries.Title.Color = tempSeries.Fill.Color;
                tempSeries.LabelStyle.VerticalAlign = BarsTitleVerticalAlign.Above;
                tempSeries.LabelStyle.HorizAlign = BarsTitleHorizontalAlign.Center;
                tempSeries.LabelStyle.Color = ChartTools.CalcGradient(tempSeries.Fill.Color, Color.Black, 80);

                // Add the mean and standard deviation to series name
                double avg;
                // Mean and deviation come from the raw averages, not the binned values, so they
                // can differ from the bar positions. When Compute gives no number, TryParse fails
                // and that part of the title is left out.
                if (Double.TryParse(inputTable.Compute("Avg([Criteria Average])", "[Algo ID] = '" + algoKey + "'").ToString(), out avg)) {
                    tempSeries.Title.Text += "Mean: " + avg.ToString("0.##");
                }

                double sd;
                if (Double.TryParse(inputTable.Compute("StDev([Criteria Average])", "[Algo ID] = '" + algoKey + "'").ToString(), out sd)) {
                    tempSeries.Title.Text += ", StDev: " + sd.ToString("0.##");
                }

                // Add the bars for this series using AddValue(double, double, string, bool) instead of AddBars(double[], double[], string[])
                // because otherwise we couldn't avoid overlapping bars without artificially manipulating the data.
                foreach (int criteriaData in histogramData[algoKey].Keys) {
                    double graphPos = criteriaData;
                    // A bin position already taken by an earlier algo's series is moved to the
                    // nearest free slot, in whole steps above or below. On a tie it moves down, so
                    // bars from different algos never share an X value.
                    if (existingAvg.Contains(graphPos)) {
                        double offsetUp = visibleGap;
                        double offsetDown = visibleGap;
                        while (existingAvg.Contains(graphPos + offsetUp)) {
                            offsetUp += visibleGap;
                        }
                        while (existingAvg.Contains(graphPos - offsetDown)) {
                            offsetDown += visibleGap;
                        }

                        if (offsetUp < offsetDown) {
                            graphPos += offsetUp;
                        }
                        else {
                            graphPos -= offsetDown;
                        }
                    }
                    existingAvg.Add(graphPos);

                    // The bar can sit off its bin after nudging, but its label still names the
                    // true bin range.
                    tempSeries.AddValue(graphPos, histogramData[algoKey][criteriaData], criteriaData + " ~ " + (criteriaData + binSize), false);
                }
                drawingCanvas.ViewXY.BarSeries.Add(tempSeries);
            }

            drawingCanvas.ViewXY.FitView();

            // Add 10% padding before the leftmost bar and after the rightmost bar
            // Should ensure bar width stays the same while adding 20% total to the range since we're overwriting bar thickness
            double xAxisRange = (drawingCanvas.ViewXY.XAxes[0].Maximum - drawingCanvas.ViewXY.XAxes[0].Minimum) / 10;
            drawingCanvas.ViewXY.XAxes[0].Minimum -= xAxisRange;
            drawingCanvas.ViewXY.XAxes[0].Maximum += xAxisRange;

            // EndUpdate must run before SaveToFile so the saved image holds all the settings
            // above.
            drawingCanvas.EndUpdate();

            bool storeImage = drawingCanvas.SaveToFile(filePath);

            do {
                drawingCanvas.Dispose();
            }
            while (!drawingCanvas.IsDisposed);

            return storeImage;
        }

        // Changes the bar width of a tally chart once the number of bins is known.
        private void ChangeTallyBarWidth(LightningChartUltimate graph) {
            const float DEFAULT_FONT_SIZE = 13.0f;
            // BarSeries[0] must exist. The resize only runs once it has values.
            if(graph.ViewXY.BarSeries[0].ValuesCount > 0) {
                //get the number of bars in the chart
                int numOfBars = (int)((graph.ViewXY.XAxes[0].Maximum - graph.ViewXY.XAxes[0].Minimum) / getBinSize(graph));
                if (numOfBars < 10) { // handles edge case where gaps are used, making numOfBars variable very small
                    numOfBars = 10; // number chosen because that's the default number of ticks (usually at least 13 in this code's use cases)
                }
                // With a width of 800 and 13 bars, (800 - 75) / 13 gives 55 px per bar. The floor
                // of 10 bars caps the width at (width - 75) / 10.
                int newBarWidth = (int)((graph.Size.Width - 75) / (float)numOfBars);
                if (newBarWidth < 0) {
                    newBarWidth = 0;
                }
                // The label font is three quarters of the bar width, capped at 13. A 55 px bar
                // gets 13 and an 8 px bar gets 6.
                float newFont = newBarWidth * 0.75f;
                if(newFont > DEFAULT_FONT_SIZE) {
                    newFont = DEFAULT_FONT_SIZE;
                }
                graph.ViewXY.BarSeries[0].BarThickness = newBarWidth;
                // A Font cannot be built with size zero, so zero-width bars keep their old font.
                if (newFont > 0) {
                    graph.ViewXY.BarSeries[0].LabelStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", newFont);
                }

            }
        }

        private void AuxDcDcModeDataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e) {
            ChangeAuxDcDcCycleRowColor();
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    } // class DataAnalysisMainForm
} // namespace DataAnalysis

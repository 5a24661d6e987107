/*
 * Runs timed alignment and blending tests on a tile grid described by the form's inputs, through
 * an ITestRunner that is either TestRunnerDisc (the in-process engine) or TestRunnerService. The
 * constructor installs the internal runner before it fills the aligner and blender lists, because
 * those steps write Tester.Aligner and Tester.Blender. Each click handler reads a TestParams from
 * the inputs, disables the controls, writes a log header and starts the runner. The runner's
 * ProgressChanged, StateChanged and TestFinished events are posted to the UI thread with
 * BeginInvoke, where they update the progress bar, the status label, the log and the enabled
 * state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Rendario.Applications.Common.LargeImage;
using Rendario.Stitching.Algorithms.Alignment;
using Rendario.Stitching.Algorithms.Blending;
using Rendario.Stitching.PerformanceTester.Properties;
using Rendario.Stitching.Types;

namespace Rendario.Stitching.PerformanceTester
{
	public partial class MainForm : Form
	{
		/// <summary>
		/// Set only as the constructor's last step; the aligner and blender selection handlers do
		/// nothing until then.
		/// </summary>
		private bool _initialized;

        /// <summary>
        /// Holds one instance of each aligner. The combo box lists these same objects, so edits
        /// made in the property grid stay with an aligner when the user switches away and back.
        /// </summary>
        private readonly List<ITileSetAligner> _alignerList = new List<ITileSetAligner>();
        private readonly List<ITileSetBlender> _blenderList = new List<ITileSetBlender>();

        /// <summary>
        /// Used only to parse the sparseness percentage, so a decimal point is read the same way
        /// under any system culture; the int.Parse calls use the current culture.
        /// </summary>
        private readonly IFormatProvider FormatProvider = new CultureInfo("en-us");

        private ITestRunner Tester { get; set; }

        private enum TestRunnerType
        {
            None,
            Internal,
            Service
        }

        /// <summary>
        /// Records which runner is installed; None means Tester is null.
        /// </summary>
        private TestRunnerType currentTestRunnerType = TestRunnerType.None;

		public MainForm()
		{
			InitializeComponent();

			InitTileSizeList();
            ToggleBlendingOutput();

            // We are using the internal stiching engine, so we need to also set this in the form
            InstallTestRunner(TestRunnerType.Internal);
            // Checking the radio button raises StitchingEngine_CheckedChanged, but the type
            // already matches currentTestRunnerType, so the runner installed above is kept.
            uiInternalEngine.Checked = true;

            InitAligners();
            InitBlenders();

            InitPropertyGrids();

            _initialized = true;
		}

        private void InitAligners()
        {
			// Index 0 becomes the default aligner. Tester must already be set, which the
			// constructor ensures.
			_alignerList.Add(new BorderOverlapAligner());
			_alignerList.Add(new ControlPointAligner());

			// Use the first aligner by default
			Tester.Aligner = _alignerList[0];
			
			foreach (var aligner in _alignerList)
			{
				uiAlignerTypes.Items.Add(aligner);
			}

			uiAlignerTypes.DisplayMember = "DisplayName";
        }

        private void InitBlenders()
        {
            _blenderList.Add(new EnhancedGradualBlender());
            _blenderList.Add(new GradualBlender());
            _blenderList.Add(new SimpleGradualBlender());
            _blenderList.Add(new SimpleBlender());

            // Use to first blender by default
            Tester.Blender = _blenderList[0];
            foreach (ITileSetBlender blender in _blenderList)
            {
                // Cropping is switched off for every blender before any of them can be selected.
                blender.EnableCropping = false;
                uiBlenderTypes.Items.Add(blender);
            }

            uiBlenderTypes.DisplayMember = "DisplayName";
        }

		private void InitTileSizeList()
		{
			// GetTestParamsFromUI casts the selected item back to Size, so a tile size must be
			// selected before a test starts.
			foreach (Size size in TileSizes.Presets)
			{
				uiTileSize.Items.Add(size);
			}
		}

        private void InstallTestRunner(TestRunnerType type)
        {
            // Asking again for the installed type does nothing. Any type other than Internal or
            // Service throws InvalidOperationException.
            if (currentTestRunnerType != type)
            {
                switch (type)
                {
                    case TestRunnerType.Internal: Tester = new TestRunnerDisc(); break;
                    case TestRunnerType.Service: Tester = new TestRunnerService(); break;
                    default: throw new InvalidOperationException();
                }

                // UninstallTestRunner removes these same handlers, so a discarded runner stops
                // updating the form.
                Tester.ProgressChanged += Tester_ProgressChanged;
                Tester.TestFinished += Tester_TestFinished;
                Tester.StateChanged += Tester_StateChanged;

                InitPropertyGrids();
                UpdateUiState(Tester.IsBusy);

                currentTestRunnerType = type;
            }
        }

        private void UninstallTestRunner()
        {
            if (Tester != null)
            {
                Tester.ProgressChanged -= Tester_ProgressChanged;
                Tester.TestFinished -= Tester_TestFinished;
                Tester.StateChanged -= Tester_StateChanged;
                Tester = null;
            }

            currentTestRunnerType = TestRunnerType.None;

            InitPropertyGrids();
        }

        /// <summary>
        /// This event may be raised off the UI thread; UpdateUiState marshals the change.
        /// </summary>
        private void Tester_StateChanged(object sender, EventArgs e)
        {
            UpdateUiState(Tester.IsBusy);
        }

        private void Tester_TestFinished(object sender, EventArgs e)
        {
            // The runner's own message, when there is one, comes first and gets an extra blank
            // line.
            if (Tester.Message != null)
            {
                UpdateLog(Tester.Message + Environment.NewLine);
            }

            string elapsedTimeMsg = string.Format("Elapsed time: {0}", FormatTimeSpan(Tester.ExecutionTime));

            // On an exception, the status bar shows the error instead of the time. The elapsed
            // time is still logged in both cases.
            if (Tester.HasException)
            {
                string errorMessage = string.Format("Operation had an EXCEPTION: {0} {1}",
                    Tester.Exception.GetType().Name, Tester.Exception.Message);

                UpdateStatusMessage(errorMessage);
                UpdateLog(errorMessage);
            }
            else
            {
                UpdateStatusMessage(elapsedTimeMsg);
            }

            UpdateLog(elapsedTimeMsg);
            UpdateLogSeparator();
        }

        /// <summary>
        /// Hours are total hours, so a span over a day keeps counting, e.g. 1 day 2 h 3 min 4.5 s
        /// gives "26:03:04.500". The last part is the milliseconds in three digits, so 4.005 s
        /// ends in "04.005".
        /// </summary>
        private string FormatTimeSpan(TimeSpan ts)
        {
            return string.Format("{0:00}:{1:00}:{2:00}.{3:000}", (int)ts.TotalHours, ts.Minutes, ts.Seconds,
                ts.Milliseconds);
        }

        private void InitPropertyGrids()
        {
            if (Tester != null)
            {
                propertyGridAligner.SelectedObject = Tester.Aligner;
                propertyGridBlender.SelectedObject = Tester.Blender;
            }
            else
            {
                propertyGridAligner.SelectedObject = null;
                propertyGridBlender.SelectedObject = null;
            }
        }

        private void Tester_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Runner events can arrive on a worker thread, so the update is posted to the UI
            // thread. The progress percentage must lie within the bar's range, or setting Value
            // throws.
            BeginInvoke(new MethodInvoker(() =>
            {
                uiProgressBar.Value = e.ProgressPercentage;

                if (e.UserState is string)
                {
                    uiStatusMessage.Text = (string)e.UserState;
                }

                // Repaints at once so the progress shows while the test is still running.
                Refresh();
            }));
        }

		private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// The tile-set and path inputs are bound to Settings with OnPropertyChanged updates,
			// so saving here keeps the last typed values for the next run.
			Settings.Default.Save();
		}

        private void UpdateUiState(bool busy)
        {
            MethodInvoker method = new MethodInvoker(() =>
            {
                uiTestAlignment.Enabled = !busy;
                uiTestBlending.Enabled = !busy;

                groupTileSet.Enabled = !busy;
                groupBlendingSettings.Enabled = !busy;

                Cursor = busy ? Cursors.WaitCursor : Cursors.Default;
            });

            // On the UI thread the update runs at once, so a click handler disables the buttons
            // before the test is started.
            if (InvokeRequired)
            {
                BeginInvoke(method);
            }
            else
            {
                method();
            }
        }

        private void UpdateStatusMessage(string message)
        {
            BeginInvoke(new MethodInvoker(() =>
            {
                uiStatusMessage.Text = message;
            }));
        }

        private void UpdateLog(string message)
        {
            // Always posted, even from the UI thread, so lines appear in call order after the
            // current handler returns.
            BeginInvoke(new MethodInvoker(() =>
            {
                uiLog.AppendText(message + Environment.NewLine);
            }));
        }

        private void UpdateLog(TestParams testParams)
        {
            UpdateLog("TileSet:");
            UpdateLog(string.Format("  Rows = {0}; Columns = {1}", testParams.NumberOfRows, testParams.NumberOfColumns));
            UpdateLog(string.Format("  OverlapY = {0}%; OverlapX = {1}%; ", testParams.OverlapPercentageY, testParams.OverlapPercentageX));
            UpdateLog(string.Format("  Tile Size = {0}", testParams.TileSize));
        }

        private void UpdateLogOperationHeader(string operation, TestParams testParams)
        {
            // Writes a separator, the operation name, a blank line, the tile-set details and
            // another blank line.
            UpdateLogSeparator();
            UpdateLog(operation);
            UpdateLogSpacer();
            UpdateLog(testParams);
            UpdateLogSpacer();
        }

        private void UpdateLogSeparator()
        {
            UpdateLog("-------------------------------------------------");
        }

        private void UpdateLogSpacer()
        {
            UpdateLog(string.Empty);
        }

        private void uiTestAlignment_Click(object sender, EventArgs e)
        {
            TestParams testParams = GetTestParamsFromUI();

            // The controls stay disabled until the runner raises StateChanged with IsBusy false.
            UpdateUiState(true);

            UpdateLogOperationHeader("ALIGNING", testParams);

            Tester.TestAlignment(testParams);
        }

        private void uiTestBlending_Click(object sender, EventArgs e)
        {
            TestParams testParams = GetTestParamsFromUI();

            UpdateUiState(true);

            string blendingPath;
            string operationName;

            // Raw is used when neither of the other two options is checked. The three radio
            // buttons share one group box, so at most one of the checks below succeeds.
            BlendingOutputType outputType = BlendingOutputType.Raw;

            if (uiOptionBlendToMemory.Checked)
            {
                outputType = BlendingOutputType.InMemory;
            }

            if (uiOptionBlendingToPyramid.Checked)
            {
                outputType = BlendingOutputType.HdView;
            }

            switch (outputType)
            {
                case BlendingOutputType.Raw:
                    blendingPath = uiBlendingTempFile.Text;
                    operationName = "BLENDING INTO RAW FILE";
                    break;
                case BlendingOutputType.HdView:
                    blendingPath = uiBlendingPathPyramid.Text;
                    operationName = "BLENDING INTO IMAGE PYRAMID";
                    break;
                case BlendingOutputType.InMemory:
                    // In-memory blending has no output file, so an empty path is passed.
                    blendingPath = string.Empty;
                    operationName = "BLENDING IN MEMORY";
                    break;
                default:
                    throw new NotSupportedException();
            }

            UpdateLogOperationHeader(operationName, testParams);
            Tester.TestBlending(testParams, blendingPath, outputType);
        }

        private TestParams GetTestParamsFromUI()
        {
            // Non-numeric text in any of these boxes makes Parse throw a FormatException before a
            // test starts. Sparseness is stored as a fraction: "80" gives 0.8.
            return new TestParams
                       {
                           NumberOfRows = int.Parse(uiNumRows.Text),
                           NumberOfColumns = int.Parse(uiNumColumns.Text),
                           OverlapPercentageX = int.Parse(uiOverlapX.Text),
                           OverlapPercentageY = int.Parse(uiOverlapY.Text),
                           TileSize = (Size)uiTileSize.SelectedItem,
                           IsSparse = uiSparseSet.Checked,
                           Sparseness = double.Parse(uiSparsenessPerc.Text, FormatProvider)/100
                       };
        }

        private void uiAbort_Click(object sender, EventArgs e)
        {
            if (Tester != null)
            {
                UpdateStatusMessage("Aborting...");
                // The log line is written before the runner stops; the runner's TestFinished later
                // adds the time and any exception.
                UpdateLog("ABORTED");
                Tester.Abort();
            }
        }

        private void uiClearLog_Click(object sender, EventArgs e)
        {
            uiLog.Text = string.Empty;
        }

        /// <summary>
        /// The pyramid button raises CheckedChanged whenever it gains or loses the check, so this
        /// covers every change among the three output options.
        /// </summary>
        private void uiOptionBlendingToPyramid_CheckedChanged(object sender, EventArgs e)
        {
            ToggleBlendingOutput();
        }

        /// <summary>
        /// Only the pyramid option enables the pyramid path box. The raw path box stays enabled for
        /// both Raw and in-memory.
        /// </summary>
        private void ToggleBlendingOutput()
        {
            uiBlendingTempFile.Enabled = !uiOptionBlendingToPyramid.Checked;
            uiBlendingPathPyramid.Enabled = uiOptionBlendingToPyramid.Checked;
        }

        /// <summary>
        /// Both engine radio buttons share this handler, so a single switch can raise it twice.
        /// </summary>
        private void StitchingEngine_CheckedChanged(object sender, EventArgs e)
        {
            TestRunnerType type;

            if (uiInternalEngine.Checked)
            {
                type = TestRunnerType.Internal;
            }
            else if (uiServiceEngine.Checked)
            {
                type = TestRunnerType.Service;
            }
            else
            {
                type = TestRunnerType.None;
            }

            // The comparison stops the second of the two events from replacing the runner again.
            if (type != currentTestRunnerType)
            {
                UninstallTestRunner();
                InstallTestRunner(type);
            }
        }

		private void uiAlignerTypes_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_initialized)
			{
				// Hands the shared instance from _alignerList to the runner and points the
				// property grid at it.
				Tester.Aligner = (ITileSetAligner) uiAlignerTypes.SelectedItem;
                InitPropertyGrids();
			}
		}

        private void uiBlenderTypes_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_initialized)
            {
                Tester.Blender = (ITileSetBlender)uiBlenderTypes.SelectedItem;
                InitPropertyGrids();
            }
        }

        private void uiSparseSet_CheckedChanged(object sender, EventArgs e)
        {
            // The box is parsed even when disabled, so it must always hold a number.
            uiSparsenessPerc.Enabled = uiSparseSet.Checked;
        }
	}
}

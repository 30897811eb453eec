/*
 * Holds the fields and lifetime handling of a settings form built on CommonForm: SourceGrid grids
 * for device settings, four function keys, two activation inputs and relay names, plus the group
 * boxes and labels around them. Several parallel string arrays hold six entries each, matching the
 * six section names. The constructor sets up the controls, styles one label and loads localized
 * pattern-mode text. Dispose releases the component container before handing off to the base form.
 */
namespace TORNEVAN
{
    using ErrorLogger;
    using FileManager;
    using Framework;
    using Framework.Controls;
    using SourceGrid2;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public partial class Settings : CommonForm
    {
        private const string _relayPrefix = "RELAY ";
        private string[] _chimeNames;
        private string[] _chimeStop;
        private System.ComponentModel.Container components = null;
        private Grid grdActivInput1;
        private Grid grdActivInput2;
        private Grid grdDevSettings;
        private Grid grdFuncKey1;
        private Grid grdFuncKey2;
        private Grid grdFuncKey3;
        private Grid grdFuncKey4;
        private Grid grdRelayName;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private GroupBox groupBox3;
        private GroupBox groupBox4;
        protected DeviceSettingsBehavior _gridDeviceHandler;
        protected FuncKeySettingsBehavior _gridFuncKeys;
        protected RelaySettingsBehavior _gridRelayHandler;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private Label label6;
        private Label label7;
        /// <summary>
        /// Sized six, one slot per entry of _sectionName, like _pattern, _playList, _relay, _type
        /// and _volume.
        /// </summary>
        private string[] _mode = new string[6];
        private PatternFile _patFile;
        private string[] _patNames;
        private string[] _patStop;
        private string[] _patternMode;
        private string[] _pattern = new string[6];
        private string[] _playList = new string[6];
        private string[] _relay = new string[6];
        private string[] _relayNames;
        private string[] _relayStop;
        /// <summary>
        /// Six section names, so index 0 is "FUNCTION1" and index 5 is "EXT2".
        /// </summary>
        private string[] _sectionName = new string[] { "FUNCTION1", "FUNCTION2", "FUNCTION3", "FUNCTION4", "EXT1", "EXT2" };
        private SetUpFile spFile;
        private string _time;
        private string[] _type = new string[6];
        private string[] _volume = new string[6];
        private string[] _volumeNames;

        public Settings(Frame objFrame)
        {
            this.InitializeComponent();
            // Hex components give RGB 231, 237, 246, a pale blue, set after InitializeComponent.
            this.label7.BackColor = Color.FromArgb(0xe7, 0xed, 0xf6);
            // Two entries, in order: index 0 holds the ID_PAT_DAY message and index 1 holds the
            // ID_PAT_CONTINUOUS message.
            this._patternMode = new string[] { AppUtil.GetMessage("ID_PAT_DAY"), AppUtil.GetMessage("ID_PAT_CONTINUOUS") };
        }

        protected override void Dispose(bool disposing)
        {
            // Only on explicit disposal, and only if a container was created; base.Dispose runs in
            // every case.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

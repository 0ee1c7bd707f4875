/*
 * Holds program-wide values as static members with no logic. There are long and float x/y minimum,
 * maximum and interval settings, auto flags, doubles, strings, bytes and fixed-size arrays. Every
 * part of the program that uses the class reads and writes this one shared copy. Each value keeps
 * its type's default until some code sets it.
 */
using System.Windows.Forms.DataVisualization.Charting;
using USSIMOview.IO;
using USSIMOview.Util;
using System.Windows.Forms;

namespace USSIMOview
{
    /// <summary>
    /// No member has logic or locking; each is a plain static field or auto-property.
    /// </summary>
    public class UserData
    {  
        /// <summary>
        /// A public field rather than a property, starting as null.
        /// </summary>
        public static string serialstring;

        /// <summary>
        /// These are longs while the _cal_ values below are floats, so these settings hold whole
        /// numbers only.
        /// </summary>
        public static long _raw_x_min { get; set; }
        public static long _raw_x_max { get; set; }
        public static long _raw_y_min { get; set; }
        public static long _raw_y_max { get; set; }
        public static long _raw_x_int { get; set; }
        public static long _raw_y_int { get; set; }

        /// <summary>
        /// Every bool property here starts false until set.
        /// </summary>
        public static bool _raw_x_auto { get; set; }
        public static bool _raw_y_auto { get; set; }
        public static bool _cal_x_auto { get; set; }
        public static bool _cal_y_auto { get; set; }
        
        /// <summary>
        /// Floats start at 0, so all six minimum, maximum and interval values are equal before
        /// anything sets them.
        /// </summary>
        public static float _cal_x_min { get; set; }
        public static float _cal_x_max { get; set; }
        public static float _cal_y_min { get; set; }
        public static float _cal_y_max { get; set; }
        public static float _cal_x_int { get; set; }
        public static float _cal_y_int { get; set; }
        
        /// <summary>
        /// String properties start null, so code reading one before it is set gets null, not an
        /// empty string.
        /// </summary>
        public static string _callogfileName { get; set; }

        public static bool _inCalMode { get; set; }
        
        public static bool _calloop { get; set; }
        
        public static bool _GPS_enabled { get; set; }
        
        public static bool _issue_DES_True { get; set; }
               
        public static bool _issue_DES_False { get; set; }
        
        public static bool _formOpen { get; set; }
        
        public static bool _LBUB_Form_Open { get; set; }
        
        public static bool _CalSettings_Form_Open { get; set; }
        
        public static bool _ForceFix_Open { get; set; }
        
        public static bool _GPS_fix { get; set; }
        
        public static bool _issue_specoff { get; set; }
        
        public static bool _issue_specon { get; set; }
        
        public static bool _issue_print_raw_gps_false { get; set; }
                
        public static bool _CalDone { get; set; }

        /// <summary>
        /// Index values are plain ints starting at 0, with no bound check against the arrays below.
        /// </summary>
        public static int _calinttime_index { get; set; }
        public static int _calnsamples_index { get; set; }
        public static int _calnsamples_index_max { get; set; }
        
        public static bool _connected { get; set; }
        
        public static bool _dataStream { get; set; }
        
        public static bool _fileStream { get; set; }
        public static bool _calfileStream { get; set; }
        public static bool _fileStreamReady { get; set; }

        public static long _T1 { get; set; }
        public static long _LB_Threshold { get; set; }
        public static long _UB_Threshold { get; set; }        
        public static bool _issue_Thresholds { get; set; }
        
        /// <summary>
        /// Byte properties hold only 0 to 255, and assigning a larger int needs an explicit cast
        /// that wraps or throws.
        /// </summary>
        public static byte _outmode { get; set; }
        
        public static bool _inwater { get; set; }
        
        public static string _fileName { get; set; }
        public static string _calfileName { get; set; }
        
        public static string _firmware { get; set; }
        public static string _serialnumber { get; set; }
        
        /// <summary>
        /// Created once when the class is first used, with 298 slots whose elements start null. An
        /// index of 298 or more throws IndexOutOfRangeException.
        /// </summary>
        public static string[] _caldata = new string[298];
        /// <summary>
        /// Both arrays have 20 ints starting at zero, so valid indexes are 0 to 19.
        /// </summary>
        public static int[] _calinttime = new int[20];
        public static int[] _calnsamples = new int[20];
        
        public static string _calout { get; set; }

        public static bool _manualStatus { get; set; }
        
        public static bool _delimiter { get; set; }
        public static byte _delimieterType { get; set; }
        
        public static bool _wiperOpen { get; set; }
        
        public static byte _setServo { get; set; }

        public static bool _CALSTATUS { get; set; }
        
        /// <summary>
        /// The date is kept as three separate ints, each 0 until set.
        /// </summary>
        public static int _CalDateDay { get; set; }
        public static int _CalDateMonth { get; set; }
        public static int _CalDateYear { get; set; }
        
        /// <summary>
        /// These doubles start at 0.0 until assigned.
        /// </summary>
        public static double _DarkOff { get; set; }
        public static double _TempCoeff { get; set; }
        public static double _CalCoeff { get; set; }
        public static double _ImFact { get; set; }
        
        public static double _C0 { get; set; }
        public static double _C1 { get; set; }
        public static double _C2 { get; set; }
        public static double _C3 { get; set; }
        public static double _Delta_T { get; set; }

        public static bool _issueResume { get; set; }
        public static bool _issuePause { get; set; }
        public static bool _saveCalToEeprom { get; set; }
        public static bool _issueCalStatus { get; set; }

        public static bool _paused { get; set; }
        public static bool _issueSpace { get; set; }
        public static bool _issueSpaceManual { get; set; }

        public static bool _autoIntTime { get; set; }
        
        public static bool _getWL { get; set; }
        
        public static bool _uploadCalData { get; set; }
    }
}

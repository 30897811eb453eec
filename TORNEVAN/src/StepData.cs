/*
 * Holds one pattern step: its start and end time text, activation, replay count and volume as
 * strings, its start and end clocks, the grid row it belongs to, and three lists of overlapping
 * steps. There are three ways to build one: from explicit values, as an empty step, or as a copy
 * of another step.
 */
using System.Collections;

namespace TORNEVAN
{
    public class StepData
    {
        public string StartTime;
        public string EndTime;
        public string Activation;
        public string ReplayCnt;
        public string Volume;
        public bool StoreEndTime;
        public FileManager.PatternClock StartTimeClk;
        public FileManager.PatternClock EndTimeClk;
        /// <summary>
        /// Shared with the grid rather than copied, so every StepData built from the same row
        /// refers to the same row.
        /// </summary>
        public SourceGrid2.RowInfo RowRef;
        /// <summary>
        /// Lists of steps overlapping this one. The constructors give each instance its own list,
        /// but the elements inside are shared.
        /// </summary>
        public ArrayList NextOverlapStepsRef;
        public ArrayList PrevOverlapStepsRef;
        public ArrayList CurrOverlapStepsRef;

        public StepData(string sTime, string nTime, string act, string repCnt, string vol,
              FileManager.PatternClock sTimeClk,
              FileManager.PatternClock nTimeClk, ref SourceGrid2.RowInfo rowInfo,
              ArrayList prevOverlapsRef, ArrayList nextOverlapsRef, ArrayList currOverlapsRef,
              bool storeEndTime)
        {
            StartTime = sTime;
            EndTime = nTime;
            Activation = act;
            ReplayCnt = repCnt;
            Volume = vol;
            StoreEndTime = storeEndTime;
            // A null clock argument leaves that field null, unlike the parameterless constructor,
            // which always creates both clocks.
            if (sTimeClk != null)
            {
                StartTimeClk = new FileManager.PatternClock(sTimeClk);
            }
            if (nTimeClk != null)
            {
                EndTimeClk = new FileManager.PatternClock(nTimeClk);
            }
            RowRef = rowInfo;
            // new ArrayList(collection) throws on null, so all three list arguments must be
            // non-null. The new list holds the same element references as the one passed in.
            PrevOverlapStepsRef = new ArrayList(prevOverlapsRef);
            NextOverlapStepsRef = new ArrayList(nextOverlapsRef);
            CurrOverlapStepsRef = new ArrayList(currOverlapsRef);
        }
        public StepData()
        {
            StartTime = string.Empty;
            EndTime = string.Empty;
            Activation = string.Empty;
            ReplayCnt = string.Empty;
            Volume = string.Empty;
            // An empty step defaults to storing its end time, with clocks at the application's
            // minimum start and end times and empty overlap lists.
            StoreEndTime = true;
            StartTimeClk = new FileManager.PatternClock(AppUtil.MinStartTime);
            EndTimeClk = new FileManager.PatternClock(AppUtil.MinEndTime);
            RowRef = null;
            PrevOverlapStepsRef = new ArrayList();
            NextOverlapStepsRef = new ArrayList();
            CurrOverlapStepsRef = new ArrayList();
        }

        public StepData(StepData obj)
        {
            StartTime = obj.StartTime;
            EndTime = obj.EndTime;
            Activation = obj.Activation;
            ReplayCnt = obj.ReplayCnt;
            Volume = obj.Volume;
            StoreEndTime = obj.StoreEndTime;
            // The clocks are copied, so changing this step's times leaves the source step's times
            // unchanged. The overlap lists are new lists holding the same elements.
            StartTimeClk = new FileManager.PatternClock(obj.StartTimeClk);
            EndTimeClk = new FileManager.PatternClock(obj.EndTimeClk);
            RowRef = obj.RowRef;
            PrevOverlapStepsRef = new ArrayList(obj.PrevOverlapStepsRef);
            NextOverlapStepsRef = new ArrayList(obj.NextOverlapStepsRef);
            CurrOverlapStepsRef = new ArrayList(obj.CurrOverlapStepsRef);
        }
    }
}

/*
 * Describes the data of the CModel tool. c_model_data holds one frame's mutual, self and pen grids
 * and its report buffers, along with a CDC flag, frame number and elapsed time. MultiCModel_VAR
 * keeps one such frame for grid data and one for report data, plus recording and running flags.
 */
using System;

namespace CommonExt
{
    /// <summary>
    /// CModel Class
    /// </summary>
    public class MultiCModel_VAR
    {
        public enum C_MODEL_CDC_RECORD_TYPE
        {
            MC,
            MC_SC,
            PEN
        }

        public class c_model_data
        {
            /// <summary>
            /// grid_data and report_data are structs stored inline in c_model_data, so changes must
            /// go through the field, as in frame.mc.need_update = true. Changing a local copy
            /// leaves the frame unchanged.
            /// </summary>
            public struct grid_data
            {
                public Boolean need_update;
                public int[] data;                
            }

            public struct report_data
            {
                public Boolean need_update;
                public Byte[] buf;
            }

            public grid_data mc;
            public grid_data sc_x;
            public grid_data sc_y;
            public grid_data pen_x;
            public grid_data pen_y;

            public report_data dmsg_touch;
            public report_data dmsg_pen;
            public report_data touch;
            public report_data pen;

            public Boolean is_cdc; 
            public uint elapsed_ms;
            public uint frame_id;

            /// <summary>
            /// Every slot starts with need_update false and a null array, so check the flag or test
            /// for null before using data or buf.
            /// </summary>
            public c_model_data(Boolean is_cdc, uint frame_id, uint elapsed_ms)
            {                
                this.is_cdc = is_cdc;
                this.frame_id = frame_id;
                this.elapsed_ms = elapsed_ms;

                touch.need_update = false;
                pen.need_update = false;
                touch.buf = null;
                pen.buf = null;

                mc.need_update = false;
                sc_x.need_update = false;
                sc_y.need_update = false;
                pen_x.need_update = false;
                pen_y.need_update = false;
                dmsg_touch.need_update = false;
                dmsg_pen.need_update = false;
                mc.data = null;
                sc_x.data = null;
                sc_y.data = null;
                pen_x.data = null;
                pen_y.data = null;
                dmsg_touch.buf = null;
                dmsg_pen.buf = null;
            }
        }

        public c_model_data grid_data;
        public c_model_data report_data;
        public Boolean is_recording;

        public Boolean bRunningStatus = false;
    }
}

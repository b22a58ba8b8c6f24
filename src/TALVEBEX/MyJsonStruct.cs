/*
 * Holds one page of ten control records, which the constructor allocates so they can be filled in
 * directly.
 */
namespace TALVEBEX
{
    public class MyJsonStructClass
    {
        /// <summary>
        /// Only index 0 exists, so any second page means replacing this array.
        /// </summary>
        public Page_t[] jsonStruct = new Page_t[1];

        public struct Page_t
        {
            public UserControlDataStruct[] UserControlData;
        }
        public struct UserControlDataStruct
        {
            public bool titleChecked;
            public string keyStr;
            public int datafrom;
            public string slaveAddr;
            public int functionNumber;
            public string regis;
            public int dataLen;
            public int dataFormat;
            public int dataSequence;
            public int dataType;
            public string dataUnit;
            public int dataMult;
            public string delayTime;
            public string customValue;
        }
        public MyJsonStructClass()
        {
            // Page_t is a struct held in an array, so this assigns in place; without it
            // UserControlData stays null.
            jsonStruct[0].UserControlData = new UserControlDataStruct[10];
        }
    }
}

/*
 * Loads a fixed set of button captions and message strings for the image viewer from the
 * assembly's embedded resources. It picks the culture from the first line of a local language file
 * when one can be read, and otherwise keeps the thread's current culture. The constructor installs
 * that culture on the calling thread and reads every string once. The read-only properties only
 * return those cached values, so switching language needs a new instance.
 */
namespace ImageViewer
{
    using System;
    using System.Windows.Forms;
    using System.IO;
    using System.Drawing.Imaging;
    using System.Drawing.Printing;
    using System.Resources;
    using System.Reflection;
    using System.Globalization;
    using System.Threading;

    // 리소스를 읽어들이는 클래스.
    public class ResReader
    {
        /// <summary>
        /// Relative name, so it is resolved against the process's current working directory, not
        /// the executable's folder.
        /// </summary>
        private const string LNG_FILE_NAME = "Language.txt";  // 지역화파일
        private ResourceManager rm;  // 리소스 메니저
        /// <summary>
        /// Culture chosen by GetUserCultureInfo and passed explicitly to every GetString call, so
        /// lookups do not depend on CurrentUICulture.
        /// </summary>
        private CultureInfo ci;  // 문화권 정보
        private string rs_btnReload;
        private string rs_btnStop;
        private string rs_btnClear;
        private string rs_btnPrint;
        private string rs_btnDelete;
        private string rs_btnExit;

        private string rs_ImageShow_Title1;
        private string rs_ImageShow_Title2;
        private string rs_ImageShow_Alarm;
        private string rs_AlarmWord;
        private string rs_ErrorWord;
        private string rs_PrintError;
        private string rs_PrintErrorTime;
        private string rs_PrintString1;
        private string rs_PrintString2;
        private string rs_DelConfirm1;
        private string rs_NoThumbnails;
        private string rs_LoadThumbnails;

        // 생성자.
        public ResReader()
        {
            // 리소스파일의 위치를 지정.
            rm = new ResourceManager("ImageViewer.IVResource", Assembly.GetExecutingAssembly());

            // 시스템으로부터 쓰레드별 문화권 설정을 가져온다.
            Thread.CurrentThread.CurrentCulture = this.GetUserCultureInfo();
            // Reads back the culture just installed; setting CurrentCulture also changes number
            // and date formatting for all other code running on this thread.
            ci = Thread.CurrentThread.CurrentCulture;

            // 리소스중에서 문화권에 상응되는 리소스를 가져온다.
            rs_btnReload = rm.GetString("rs_btnReload", ci);
            // Each lookup falls back through parent cultures to the neutral resources, so a
            // "ko-KR" culture with only "ko" resources still finds its strings; a key found
            // nowhere yields null, which the matching property then returns.
            rs_btnStop = rm.GetString("rs_btnStop", ci);
            rs_btnClear = rm.GetString("rs_btnClear", ci);
            rs_btnPrint = rm.GetString("rs_btnPrint", ci);
            rs_btnDelete = rm.GetString("rs_btnDelete", ci);
            rs_btnExit = rm.GetString("rs_btnExit", ci);
            rs_ImageShow_Title1 = rm.GetString("rs_ImageShow_Title1", ci);
            rs_ImageShow_Title2 = rm.GetString("rs_ImageShow_Title2", ci);
            rs_ImageShow_Alarm = rm.GetString("rs_ImageShow_Alarm", ci);
            rs_AlarmWord = rm.GetString("rs_AlarmWord", ci);
            rs_PrintError = rm.GetString("rs_PrintError", ci);
            rs_ErrorWord = rm.GetString("rs_ErrorWord", ci);
            rs_PrintErrorTime = rm.GetString("rs_PrintErrorTime", ci);
            rs_PrintString1 = rm.GetString("rs_PrintString1", ci);
            rs_PrintString2 = rm.GetString("rs_PrintString2", ci);
            rs_DelConfirm1 = rm.GetString("rs_DelConfirm1", ci);
            rs_NoThumbnails = rm.GetString("rs_NoThumbnails", ci);
            rs_LoadThumbnails = rm.GetString("rs_LoadThumbnails", ci);
        }

        // 지역화 파일에서 문화권 설정을 가져온다.
        private CultureInfo GetUserCultureInfo()
        {
            // This starting value is also what gets returned on every failure path.
            CultureInfo userci = Thread.CurrentThread.CurrentCulture;  // 기본값.

            try
            {
                if (File.Exists(LNG_FILE_NAME))  // 파일이 있는지 체크.
                {
                    String value = "";
                    using (StreamReader reader = new StreamReader(LNG_FILE_NAME))  // 파일열기.
                    {
                        // Only the first line is used; an empty file makes this null, the
                        // CultureInfo constructor then throws, and the default is kept.
                        value = reader.ReadLine();
                    }
                    // If construction throws, userci is never reassigned, so the catch returns the
                    // thread's original culture.
                    userci = new CultureInfo(value);
                }
            }
            catch (Exception)
            {
                // Catches any exception from the existence check, opening or reading the file, or
                // creating the culture.
                return userci;
            }

            return userci;
        }


        /// <summary>
        /// Like every property below, returns the string cached by the constructor; nothing is
        /// re-read, and a missing resource key shows up as null.
        /// </summary>
        public string btnReload  // 갱신 버튼
        {
            get
            {
                return rs_btnReload;
            }
        }

        public string btnStop  // 정지 버튼
        {
            get
            {
                return rs_btnStop;
            }
        }

        public string btnClear  // 지우기 버튼
        {
            get
            {
                return rs_btnClear;
            }
        }

        public string btnPrint  // 출력 버튼
        {
            get
            {
                return rs_btnPrint;
            }
        }

        public string btnDelete  // 삭제 버튼
        {
            get
            {
                return rs_btnDelete;
            }
        }

        public string btnExit  // 종료 버튼
        {
            get
            {
                return rs_btnExit;
            }
        }

        public string ImageShow_Title1  // 타이틀1
        {
            get
            {
                return rs_ImageShow_Title1;
            }
        }

        public string ImageShow_Title2  // 타이틀2
        {
            get
            {
                return rs_ImageShow_Title2;
            }
        }

        public string ImageShow_Alarm  // 알림 메시지
        {
            get
            {
                return rs_ImageShow_Alarm;
            }
        }

        public string AlarmWord  // 알림
        {
            get
            {
                return rs_AlarmWord;
            }
        }

        public string PrintError  // 출력에러
        {
            get
            {
                return rs_PrintError;
            }
        }

        public string ErrorWord  // 에러
        {
            get
            {
                return rs_ErrorWord;
            }
        }

        public string PrintErrorTime  // 출력 에러시간
        {
            get
            {
                return rs_PrintErrorTime;
            }
        }

        public string PrintString1  // 출력시간
        {
            get
            {
                return rs_PrintString1;
            }
        }

        public string PrintString2  // 출력화상 파일명
        {
            get
            {
                return rs_PrintString2;
            }
        }

        public string DelConfirm1  // 확인메시지
        {
            get
            {
                return rs_DelConfirm1;
            }
        }

        public string NoThumbnails  // 미리보기 에러메시지
        {
            get
            {
                return rs_NoThumbnails;
            }
        }

        /// <summary>
        /// Its key must match "rs_LoadThumbnails" in the resource file, or this returns null.
        /// </summary>
        public string LoadThumbnails   // 미리보기 불러오기
        {
            get
            {
                return rs_LoadThumbnails ;
            }
        }
    }
}

/*
 * Checks online for a newer program version. The constructor starts a BackgroundWorker that sends
 * a web request for an XML file. The response callback parses that file, compares its version with
 * this assembly's, and reports the result. A menu check (clicked) shows every outcome in a message
 * box, failure included, and a Yes answer raises OnOpenBrowser. A startup check stays silent
 * unless a newer version that is not ignored exists, and then it opens an UpdateNotificationForm.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Net;
using System.Xml;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using BelroFen.GUI;
using Microsoft.Win32;
using BelroFen.Properties;

namespace BelroFen.Kernel
{
    public class CheckUpdate
    {
        /// <summary>
        /// Dot-separated numbers from the assembly version, compared part by part in
        /// HasHighVersion.
        /// </summary>
        private string nowVersionNumber = Assembly.GetExecutingAssembly().GetName().Version.ToString();
        
        private string CheckPath;
        private string newVersionNumber;
        /// <summary>
        /// Filled by ReadVersion with the Description text from the downloaded XML and placed in
        /// the update message.
        /// </summary>
        public string description;
        public EventHandler OnOpenBrowser;
        public EventHandler OnResult;
        public bool clicked;
        #region 异步代码段常用变量
        private BackgroundWorker backThread;
        private WebRequest request;
        #endregion
        #region XML相关
        private XmlReader xmlReader;
        private XmlDocument xmlDoc;
        #endregion

        

       /// <summary>
       /// 检查更新
       /// </summary>
       /// <param name="checkPath">检查项路径</param>
       /// <param name="isClicked">进行版本检查的方式
       /// true  点击菜单
       /// false 启动程序时的检查（如果被忽略，则不进行此项检查）</param>
        public CheckUpdate(string checkPath,bool isClicked)
        {
            CheckPath = checkPath;//检查路径赋值
            clicked = isClicked;


            backThread = new BackgroundWorker();
            backThread.DoWork += new DoWorkEventHandler(backThread_DoWork);
            backThread.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backThread_RunWorkerCompleted);
            // The work starts here, so the check begins as soon as the object is created and needs
            // no further call.
            backThread.RunWorkerAsync();//运行bg组件
        }

        /// <summary>
        /// 开始请求网页数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void backThread_DoWork(object sender, DoWorkEventArgs e)
        {
            // Only begins the request; the response is handled in OnResponse when it arrives, not
            // in this worker, so RunWorkerCompleted has nothing to do.
            request = WebRequest.Create(CheckPath); 
             // 请求服务器XML文档
            // 邦定BeginGetResponse的回调
            request.BeginGetResponse(new AsyncCallback(OnResponse), request);
        }

        /// <summary>
        /// 请求完毕之后
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void backThread_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            
        }
        /// <summary>
        /// 请求页面的回调函数
        /// </summary>
        /// <param name="ar"></param>
        protected void OnResponse(IAsyncResult ar)
        {
            WebRequest request;
            WebResponse response;
            Stream responseStream;
            try
            {
                // 读取HTTP响应报文和相关信息
                request = (WebRequest)ar.AsyncState;
                // Any error in getting the response or in reading and parsing the XML, missing
                // nodes included, lands in the catch below, which tells the user only when the
                // check came from the menu.
                response = request.EndGetResponse(ar);
                responseStream = response.GetResponseStream();
                ReadVersion(responseStream);
            }
            catch
            {
                if (clicked)
                {
                    MessageBox.Show(Languages.FmtResString("checkUpdateMessageText1"),
                        Languages.FmtResString("checkUpdateMessageText2"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                return;
            }
            if (HasHighVersion())
            {

                StringBuilder dealMs = new StringBuilder();
                dealMs.Append(
                    Languages.FmtResString("checkUpdateAppendFormatText"
                    , '\n', description));
               // A menu check asks whether to get the new version; only a Yes answer raises
               // OnOpenBrowser, and only when a handler is attached.
               if (clicked)
                {
                    DialogResult  result = MessageBox.Show(dealMs.ToString(), "Check Update",
                        MessageBoxButtons.YesNo,MessageBoxIcon.Question);

                    if (result == DialogResult.Yes)//确认安装
                    {
                        if (OnOpenBrowser != null)
                        {
                            OnOpenBrowser(this, new EventArgs());
                        }
                    }
                }
                else
                {
                
                    if (IsIgnoreVersion())
                    {
                        return;
                    }
                    else
                    {
                        UpdateNotificationForm form = new UpdateNotificationForm();
                        form.NewVersionNumber = newVersionNumber;
                        form.SetUpdateMessage(dealMs.ToString());
                        form.Show();    
                    }
                    return;
                }
            }
            else
            {
                // The server version is equal or older, so a startup check stays silent and a menu
                // check shows a message.
                if (clicked)
                {
                    MessageBox.Show(Languages.FmtResString("checkUpdateMessageText3"),
                        Languages.FmtResString("checkUpdateMessageText4"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        /// <summary>
        /// 读取下载的XML文件内容
        /// </summary>
        /// <param name="stm"></param>
        public void ReadVersion(Stream stm)
        {
            //先读取数据流中的xml
            try
            {
                // Load errors are rethrown as a plain Exception with the same message, which
                // OnResponse catches.
                xmlDoc = new XmlDocument();
                xmlReader = XmlReader.Create(stm);
                xmlDoc.Load(xmlReader);
            }
            catch (Exception error)
            {
                throw new Exception(error.Message);
            }

            //解析xml并且给响应的变量赋值.
            XmlNode xmlNode = xmlDoc.SelectSingleNode("Version");
            
            // Expects a root Version element that holds DeskCalendar with Number and Description
            // children; a missing node makes SelectSingleNode return null, and the next access
            // throws.
            XmlNode now = xmlNode.SelectSingleNode("DeskCalendar");
            newVersionNumber = now.SelectSingleNode("Number").InnerText;
            description = now.SelectSingleNode("Description").InnerText;
        }

        /// <summary>
        /// 判断其是否在ignoreVersion设置里
        /// </summary>
        /// <returns></returns>
        public bool IsIgnoreVersion()
        {
            // 还原当前所包含的忽略版本的信息
            string nowIgnoreVersion = Settings.Default.IgnoreVersion;
            // 如果包含就返回true
            return nowIgnoreVersion.Contains(newVersionNumber + ",");
        }

        /// <summary>
        /// 判断是否有较高版本 
        /// </summary>
        /// <returns></returns>
       public  bool HasHighVersion()
        {
            //将当前程序的版本号和网络版本号分别还原为数组类型
            string[] now = nowVersionNumber.Split('.');
            string[] update = newVersionNumber.Split('.');
            //比较是否有比当前程序高的版本,是则返回true,否则返回false
            //联网检查到的某位版本号大于当前位时则表示网络有更新
            for (int i = 0; i < now.Length && i < update.Length; i++)
            {
                if (Convert.ToInt32(now[i]) != Convert.ToInt32(update[i]))
                {
                    if (Convert.ToInt32(now[i]) < Convert.ToInt32(update[i]))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                   
                }
            }
            return false;
           

        }
        private delegate void OpenDownBrowser(string path);



    }
}

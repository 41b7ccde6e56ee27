using System.Collections.Generic;
using System.Xml;

namespace BelroFen.Kernel
{
    /// <summary>
    /// Reads the catalogue of public Google calendars shipped with the program:
    /// &lt;PublicCalendars&gt;&lt;Category Name=".."&gt;&lt;Calendar Name=".." Id=".."/&gt;...
    /// </summary>
    internal static class PublicCalendarList
    {
        /// <summary>
        /// Returns the catalogue's groups in file order.
        /// </summary>
        public static List<Category> GetPublicList(string fileName)
        {
            List<Category> list = new List<Category>();
            XmlDocument doc = new XmlDocument();
            doc.Load(fileName);
            foreach (XmlElement cateNode in doc.SelectNodes("/PublicCalendars/Category"))
            {
                Category cate = new Category();
                cate.Name = cateNode.GetAttribute("Name");
                foreach (XmlElement calNode in cateNode.SelectNodes("Calendar"))
                {
                    cate.Dic[calNode.GetAttribute("Name")] = calNode.GetAttribute("Id");
                }
                list.Add(cate);
            }
            return list;
        }
    }
}

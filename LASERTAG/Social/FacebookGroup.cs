using System.Windows.Media.Imaging;

namespace LASERTAG.Social
{
    /// <summary>
    /// Страница или группа Facebook, куда можно поделиться статистикой
    /// </summary>
    public class FacebookGroup
    {
        public string ID { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Null or blank when the page or group has no token of its own.
        /// </summary>
        public string AccessToken { get; set; }
        public BitmapImage avatar { get; set; }
    }
}

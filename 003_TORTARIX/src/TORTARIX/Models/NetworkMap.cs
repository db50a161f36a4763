using System.ComponentModel.Design;
using System.Xml.XPath;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Controls;
using System.Windows.Media.Media3D;

using BelmeLia.Wpf;
using BelmeLia.Wpf.Controls;
using TORTARIX.Repository;
using TORTARIX.Core.Collections;
using System.Windows.Media.Animation;
using System.Xml.Serialization;
using Microsoft.Win32;

using System.Windows.Controls.Primitives;

namespace TORTARIX.Models
{
    public class NetworkMap
    {
       
        /// <summary>
        /// Network map image title (Ex: EnergyNetwork) 
        /// </summary>
        public string NetworkMapTitle
        {
            get;
            set;
        }

        /// <summary>
        /// Network map image
        /// </summary>
        public byte[] NetworkMapImage
        {
            get;
            set;
        }

        /// <summary>
        /// Trigger making good link
        /// </summary>
        public string Goodlink
        {
            get;
            set;
        }

        /// <summary>
        /// Trigger making average link
        /// </summary>
        public string MediumLink
        {
            get;
            set;
        }

        /// <summary>
        /// Trigger making poor link
        /// </summary>
        public string PoorLink
        {
            get;
            set;
        }
        /// <summary>
        /// It is used to initialize the network map
        /// </summary>
        /// <param name="networkMapTitle">It is the network map title</param>
        /// <param name="networkMapImage">It is the network map image</param>
        public NetworkMap(string networkMapTitle, byte[] networkMapImage)
        {
            NetworkMapTitle = networkMapTitle;
            NetworkMapImage = networkMapImage;
        }

        public NetworkMap()
        {

        }        
    }
}

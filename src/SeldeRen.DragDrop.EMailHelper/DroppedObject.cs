/*
 * Holds a dropped data object together with a flag marking whether it is a link.
 */
using System.Windows;

namespace SeldeRen.DragDrop.EMailHelper
{
    public class DroppedObject 
    {
        public DataObject Data { set; get; }
        public bool IsUrl { set; get; }
    }
}

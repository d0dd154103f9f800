/*
 * One row of the key-filter check list, holding a display name, a check state and a type that
 * marks the select-all row apart from ordinary keys. Only the name survives XML serialization,
 * because the other properties are XmlIgnore. Every setter raises PropertyChanged only when the
 * value actually changes.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace LockdownSetting
{
    [Serializable]
    public class KeyFilterSettingViewModel : INotifyPropertyChanged
    {
        public static bool EnabledFilter = false;

        public enum ButtonType
        {
            TYPE_SELECTALL,
            TYPE_OTHER
        }

        private string dispName = "";
        /// <summary>
        /// Serialized under the element name KeyName rather than the property name.
        /// </summary>
        [XmlElement("KeyName")]
        public string DispName
        {
            get { return dispName; }
            set 
            {
                if (value != dispName)
                {
                    dispName = value;
                    NotifyPropertyChanged("DispName");
                }
            }
        }

        private bool checkStatus = false;
        [XmlIgnore]
        public bool CheckStatus
        {
            get { return checkStatus; }
            set 
            {
                if (value != checkStatus)
                {
                    checkStatus = value;
                    NotifyPropertyChanged("CheckStatus");
                }
            }
        }

        /// <summary>
        /// NonSerialized on the backing field keeps the event's subscribers out of binary
        /// serialization.
        /// </summary>
        [field: NonSerialized()]
        public event PropertyChangedEventHandler PropertyChanged;
        protected void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        public KeyFilterSettingViewModel()
        {
        }

        /// <summary>
        /// Defaults to TYPE_SELECTALL, the first enum member, so a new instance counts as the
        /// select-all row until KeyButtonType is set to TYPE_OTHER.
        /// </summary>
        private ButtonType keyButtonType;
        [XmlIgnore]
        public ButtonType KeyButtonType
        {
            get { return keyButtonType; }
            set
            {
                if (value != keyButtonType)
                {
                    keyButtonType = value;
                    NotifyPropertyChanged("KeyButtonType");
                }
            }
        }

        private bool _simpleMode = false;
        [XmlIgnore]
        public bool SimpleMode
        {
            get => _simpleMode;
            set
            {
                if (_simpleMode == value) return;
                _simpleMode = value;
                NotifyPropertyChanged("SimpleMode");
            }
        }
    }
}

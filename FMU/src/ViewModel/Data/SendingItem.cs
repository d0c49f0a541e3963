/*
 * Wraps a FontData record as one row of a sending list: name, PDL type, index and conversion
 * target are read live from the wrapped font, while the item keeps its own State. Only FontState
 * raises PropertyChanged, so bound views refresh on state changes alone.
 */
using FMUDataModel;
using System;
using System.ComponentModel;
using static FMUDataModel.EnumCollection;

namespace FMU.ViewModel.Data
{
    public class SendingItem : INotifyPropertyChanged
    {
        private State _ItemState;

        public FontData _fontItem;

        public SendingItem(FontData item, State state)
        {
            this._fontItem = item;
            this._ItemState = state;

            // FontID is copied once here and is independently settable afterwards, so it can
            // diverge from the font's own value.
            this.FontID = item.FontID;
        }

        #region Data section

        public string FontName 
        {
            get
            {
                return _fontItem.FontName;
            }
        }

        public FontData.SupportedPDLType PDLType
        {
            get
            {
                return _fontItem.PDLType;
            }
        }
        public int FontIndex
        {
            get
            {
                return _fontItem.Index;
            }
        }
        public int FontID
        { get; set; }
        public FontData.SupportedPDLType TargetPDLType
        {
            get 
            {
                return _fontItem.ConvertingPDLType;
            }
            set
            {

            }
        }
        public State FontState
        {
            
            get
            {
                return this._ItemState;
            }
            set
            {
                // The equality check skips notifying when the same state is assigned again.
                if (this._ItemState != value)
                {
                    this._ItemState = value;

                    this.OnPropertyChanged("FontState");
                }
            }
        }

        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local keeps an unsubscribe between the null check and the
            // call from invoking null.
            PropertyChangedEventHandler handler = PropertyChanged;

            if (handler != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
    }
}

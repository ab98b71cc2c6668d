/*
 * Holds the boss HP shown by the bar view, together with the character it belongs to. The
 * constructor copies the ReactiveProperty's current value. On first attach, the view model
 * subscribes to the property, and each new value goes through SetProperty, which raises the
 * "HpData" change. The subscription is added to Disposables.
 */
using System;
using System.ComponentModel;
using System.Reactive.Linq;
using WelneLio;
using WelneLio.ComponentModel;
using UniRx;
using WelneLio.UI.Controls;

namespace InGame
{
    public class BossHpProgressViewModel : DisposeOnDetachingBindableBase
    {
        public BossHpProgressViewModel(SSCharacter parent, ReactiveProperty<HpData> hpdata)
        {
            Parent = parent;
            _hpdata = hpdata;
            HpData = hpdata.Value;
        }
        
        public HpData HpData
        {
            get
            {
                return _value.HpData;
            }
            set
            {
                SetProperty(ref _value.HpData, value, HpDataProperty);
            }
        }

        public SSCharacter Parent { get; private set; }

        protected override void OnFirstAttaching()
        {
            base.OnFirstAttaching();
            // Until this runs, HpData holds only the value copied in the constructor.
            Disposables.Add(_hpdata.AsObservable().Subscribe(item => HpData = item));
        }

        private struct NotifyRecord
        {
            public HpData HpData;
        }
        private ReactiveProperty<HpData> _hpdata;
        private NotifyRecord _value;
        private static readonly PropertyChangedEventArgs HpDataProperty = new PropertyChangedEventArgs("HpData");
    }
}

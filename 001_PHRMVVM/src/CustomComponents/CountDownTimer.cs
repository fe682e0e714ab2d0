/*
 * Shows a countdown in a label: a change of TimerValue writes that number as the text and starts a
 * one-second Device timer, which counts a local copy down to zero and then runs
 * CountCompletedCommand with CountCompletedCommandParameter. The bound TimerValue itself is never
 * decremented; only the displayed text changes. Each change of the value starts its own timer.
 */
using Prism.Commands;
using System;
using Xamarin.Forms;

namespace PHR_MVVM.CustomComponents
{
    class CountDownTimer : Label
    {
        /// <summary>
        /// Two-way with a default of 0. TimerValueChenged runs on each change of the value, and
        /// that callback is what starts the countdown.
        /// </summary>
        public static readonly BindableProperty TimerValueProperty = BindableProperty.Create(nameof(TimerValue), typeof(int), typeof(CountDownTimer), 0, BindingMode.TwoWay, null, TimerValueChenged);

        public int TimerValue
        {
            get => (int)GetValue(TimerValueProperty);
            set => SetValue(TimerValueProperty, value);
        }

        public static readonly BindableProperty CountCompletedCommandProperty = BindableProperty.Create(nameof(CountCompletedCommand), typeof(DelegateCommand<object>), typeof(CountDownTimer), null, BindingMode.OneWay);
        public DelegateCommand<object> CountCompletedCommand
        {
            get => (DelegateCommand<object>)GetValue(CountCompletedCommandProperty);
            set => SetValue(CountCompletedCommandProperty, value);
        }

        public static readonly BindableProperty CountCompletedCommandParameterProperty = BindableProperty.Create(nameof(CountCompletedCommandParameter), typeof(object), typeof(CountDownTimer), null, BindingMode.OneWay);
        /// <summary>
        /// CommandParameter Object
        /// </summary>
        public object CountCompletedCommandParameter
        {
            get => GetValue(CountCompletedCommandParameterProperty);
            set => SetValue(CountCompletedCommandParameterProperty, value);
        }


        /// <summary>
        /// Example: a new value of 3 shows "3", and the next ticks show 2, 1 and 0. The fourth tick
        /// finds 0, runs the command and returns false to stop the timer. A value of 0 or less runs
        /// the command on the first tick.
        /// </summary>
        private static void TimerValueChenged(BindableObject bindable, object oldValue, object newValue)
        {
            int cont = (int)newValue;
            var ctrl = bindable as CountDownTimer;
            ctrl.Text = newValue.ToString();
            Device.StartTimer(new TimeSpan(0, 0, 1), () =>
            {
                if (cont > 0)
                {
                    cont -= 1;
                    ctrl.Text = cont.ToString();
                    return true;
                }
                else
                {
                    if (ctrl.CountCompletedCommand != null && cont <= 0)
                    {
                        ctrl.CountCompletedCommand.Execute(ctrl.CountCompletedCommandParameter);
                        return false;
                    }
                    else
                        return false;

                }
            });
    }
    }
}

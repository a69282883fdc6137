/*
 * Builds one CustomRadioButton per ItemsSource entry, labelled with ToString and given m_ID equal
 * to its position, optionally preceded by header views from the overridable GetGroup and
 * CreateGroup. Checking a button unchecks the others, stores its ID in SelectedIndex and raises
 * CheckedChanged with that ID. Setting SelectedIndex checks the matching button, and -1 unchecks
 * all. Reassigning ItemsSource detaches the old handlers and rebuilds all children, but leaves
 * SelectedIndex as it was.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Maui.Controls;
using ObbeNex.Base;

namespace ObbeNex.Controls.RadioButton
{
    public class MFRadioButtonGroup : CStackLayout
    {
        private List<CustomRadioButton> Items;

        private IList _ItemsSource;
        public IList ItemsSource
        {
            get
            {
                return _ItemsSource;
            }
            set
            {
                _ItemsSource = value;
                OnItemsSourceChanged();
            }
        }


        public event EventHandler<int> CheckedChanged;

        private int _SelectedIndex = -1;
        public int SelectedIndex
        {
            get
            {
                return _SelectedIndex;
            }
            set
            {
                var oldvalue = _SelectedIndex;
                _SelectedIndex = value;
                OnSelectedIndexChanged(oldvalue, value);
            }
        }


        public MFRadioButtonGroup()
        {
            Items = new List<CustomRadioButton>();
        }


        private void OnCheckedChanged(object sender, bool checkedValue)
        {
            // Uncheck events are ignored, so the unchecking below does not cascade. For example,
            // checking button 2 unchecks the others, whose events stop here. It then sets
            // SelectedIndex to 2, which sets Checked = true on button 2 again; since that is no
            // change, no further event is raised.
            if (!checkedValue)
                return;

            var item = sender as CustomRadioButton;
            if (item == null)
                return;

            foreach (var curr in Items)
            {
                if (item.m_ID != curr.m_ID)
                {
                    curr.Checked = false;
                }                
                else
                {
                    SelectedIndex = item.m_ID;
                    if (CheckedChanged != null)
                    {
                        CheckedChanged(sender, curr.m_ID);
                    }
                }
            }

        }

        private void OnSelectedIndexChanged(int oldvalue, int newvalue)
        {
            if (newvalue == -1)
            {
                foreach (var button in Items)
                {
                    button.Checked = false;
                }

                return;
            }


            // Only the matching button is checked here; its own CheckedChanged then unchecks the
            // rest. An ID with no button, such as 5 with three items, changes nothing.
            foreach (var button in Items.Where(button => button.m_ID == SelectedIndex))
            {
                button.Checked = true;
            }
        }

        /// <summary>
        /// The default returns null, so no headers are created.
        /// </summary>
        protected virtual string GetGroup(object item)
        {
            return null;
        }

        protected virtual View CreateGroup(string strText)
        {
            return null;
        }


        private void OnItemsSourceChanged()
        {
            foreach (var button in Items)
                button.CheckedChanged -= OnCheckedChanged;
            Items.Clear();
            // Removes all children, including earlier headers.
            this.Clear();


            string LastGroup = null;

            if (ItemsSource != null)
            {
                int i = 0;
                foreach (var item in ItemsSource)
                {
                    var button = new CustomRadioButton() { Text = item.ToString(), m_ID = i++ };                    

                    button.CheckedChanged += OnCheckedChanged; 

                    var Group = GetGroup(item);
                    if(string.IsNullOrEmpty(Group) == false)
                    {
                        // A header is added only when the group differs from the last one seen.
                        // For example, groups A, A, B, A give headers A, B, A. Items without a
                        // group do not reset LastGroup, so A, none, A gives a single header.
                        if(string.IsNullOrEmpty(LastGroup) == true || LastGroup != Group)
                        {
                            var vw = CreateGroup(Group);

                            if (vw != null)
                                Add(vw);

                            LastGroup = Group;
                        }
                        
                    }

                    Items.Add(button);
                    Add(button);
                }
            }
        }

    }
}

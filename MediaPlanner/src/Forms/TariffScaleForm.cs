/*
 * Lets the user create, edit or delete one tariff scale: its dates, exchange rate, limits, default
 * payment type, its discount values and its pricing per spot show type. The constructor loads or
 * builds the discount list, the Load handler fills the controls, and the save handler writes
 * everything through the component's DataAccessor. Discount edits and removals are kept in memory
 * lists and reach storage only on save. Spot-type pricing lives in one TarificationControl per
 * tab, reached through ITariffication. A trailing "+" tab adds the show types that are not yet on
 * a tab.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MediaPlanner.ObjectModel;
using MediaPlanner.Properties;
using MediaPlanner.Utilities;
using DataGridViewComboBoxColumn = System.Windows.Forms.DataGridViewComboBoxColumn;
using DataGridViewTextBoxColumn = System.Windows.Forms.DataGridViewTextBoxColumn;

#endregion

namespace MediaPlanner.Forms
{
	public partial class TariffScaleForm : Form, ITariffScale
	{
		#region Private Members
		/// <summary>
		/// Owner of the DataAccessor and the log writer; every read and write in this form goes
		/// through it.
		/// </summary>
		private readonly MediaPlannerControl _component;
		/// <summary>
		/// The scale being edited; for a scale already in use it is only the source that the saved
		/// copy is built from.
		/// </summary>
		private readonly TariffScale _tariffScale;
		/// <summary>
		/// Working list behind the discounts grid; edits, additions and removals change this list,
		/// and the save handler persists it.
		/// </summary>
		private readonly List<DiscountValue> _discountValues;
		/// <summary>
		/// Persisted discount values the user removed; they are deleted from storage only when
		/// saving, so cancelling the form keeps them.
		/// </summary>
		private readonly List<DiscountValue> _deletedDiscountValues = new List<DiscountValue>();
		/// <summary>
		/// Cached by TariffScaleBaseCosts; null until first read.
		/// </summary>
		private List<BaseCost> _tariffScaleBaseCosts;
		/// <summary>
		/// Cached by AllSpotShowTypes; null until first read.
		/// </summary>
		private List<SpotShowType> _allSpotShowTypes;
		/// <summary>
		/// The "+" tab; it is kept as the last tab only while some show type has no tab yet.
		/// </summary>
		private readonly TabPage addSpotTypePage = new TabPage("   +");
		/// <summary>
		/// Pricing controls whose tabs were closed; their Remove() runs only when an existing scale
		/// is saved in place.
		/// </summary>
		private List<ITariffication> _removedTariffications = new List<ITariffication>(); 
		#endregion

		/// <summary>
		/// Base costs of the edited scale, fetched once on first access and then shared by every
		/// TarificationControl this form creates.
		/// </summary>
		List<BaseCost> TariffScaleBaseCosts
		{
			get { return _tariffScaleBaseCosts ?? (_tariffScaleBaseCosts = _component.DataAccessor.GetBaseCosts(_tariffScale)); }
		}
		/// <summary>
		/// Every spot show type, fetched once; it drives the "+" tab and the list offered when
		/// adding a tab.
		/// </summary>
		List<SpotShowType> AllSpotShowTypes
		{
			get { return _allSpotShowTypes ?? (_allSpotShowTypes = _component.DataAccessor.GetSpotShowTypes()); }
		}

		#region .ctor
		/// <summary>
		/// A new scale needs only the accessor, so this overload builds an empty TariffScale and
		/// delegates.
		/// </summary>
		public TariffScaleForm(MediaPlannerControl component) : this(new TariffScale(component.DataAccessor), component) 
		{
		}        

		/// <summary>
		/// Builds the discount list before the form is shown; _component is assigned only after
		/// this, so the body uses the component parameter.
		/// </summary>
		public TariffScaleForm(TariffScale tariff_scale, MediaPlannerControl component)
		{
			// Must run first: the grid handler subscribed next needs the controls to exist.
			InitializeComponent();

			discountsGrid.CellDoubleClick += DiscountsGrid_CellDoubleClick;
			
			// Инициализируем ставки по умолчанию для новой шкалы
			if (tariff_scale.IsNew())
			{
				_discountValues = new List<DiscountValue>();

				// For a new scale, one DiscountValue is made per discount type, each counted in
				// the maximum-discount check unless SetDefaultValues changes that.
				var all_discouts = component.DataAccessor.GetDiscountTypes();
				foreach (var discount_type in all_discouts)
				{
					var discount_value = new DiscountValue
					{
						ApplyMethod    = discount_type.ApplyMethod,
						Name           = discount_type.LocalizeName,
						Type           = discount_type,
						UseInMaxDiscountCalculation = true
					};

					// Only types tied to a base discount get preset limits; the others keep the
					// DiscountValue defaults.
					if (discount_type.BaseDiscountID != null)
					{
                        SetDefaultValues(discount_value, (int)discount_type.BaseDiscountID);
                    }
					
					_discountValues.Add(discount_value);
				}
				
			}
			else
			{
                // An existing scale uses its stored discount values, so DiscountValue objects here
                // are the persisted ones that UpdateDiscountValue will write.
                _discountValues = component.DataAccessor.GetDiscountValues(tariff_scale);
			}
			
			_component = component;
			_tariffScale = tariff_scale;

			// The warning is shown as soon as the form is built for a scale in use, before it
			// appears.
			if (component.DataAccessor.IsTariffScaleUsed(tariff_scale))
			{
				MessageBox.Show(Resources.Str_CopyTariffScaleWarning, Resources.Str_Warning, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}
        #endregion

        /// <summary>
        /// Установка заданных по умолчанию значений скидки
        /// </summary>
        /// <param name="discount_value">Редактируемая скидка</param>
        /// <param name="base_discount_id">Идентификатор базовой скидки</param>
        private void SetDefaultValues(DiscountValue discount_value, int base_discount_id)
        {
            // Identifiers not listed fall to the default branch and leave the value as it was.
            switch (base_discount_id)
            {
                // Если это базовая скидка Бонусов
                case 9:
                    // Fixed at 100 with Min, Default and Max equal, and kept out of
                    // FindMaxDiscount, so this value never limits the maximum discount rate.
                    discount_value.UseInMaxDiscountCalculation = false;
                    discount_value.MinValue = 100;
                    discount_value.DefaultValue = 100;
                    discount_value.MaxValue = 100;
                    discount_value.ApplyMethod = DiscountApplyMethod.Auto;
                    break;

                // Если это базовая скидка "Промо"
                case 10:
                    // A range of 0 to 100 with default 0 and manual apply, counted in the
                    // maximum-discount check.
                    discount_value.UseInMaxDiscountCalculation = true;
                    discount_value.MinValue = 0;
                    discount_value.DefaultValue = 0;
                    discount_value.MaxValue = 100;
                    discount_value.ApplyMethod = DiscountApplyMethod.Manual;
                    break;
                default:
                    break;
            }
        }

		private void FillElementTypes()
		{
			// One tab per distinct show type present in the base costs; a scale with no base costs
			// gets no pricing tabs, only the "+" tab.
			var element_types = TariffScaleBaseCosts
				.Select(x => x.ShowType)
				.Distinct()
				.ToList();
			
			foreach (var element_type in element_types)
			{
				var tab_page = new System.Windows.Forms.TabPage(element_type.ToString());
				// Each control gets the same shared base cost list and this form as its owner.
				var tariff_control = new TarificationControl(_component, this, element_type, TariffScaleBaseCosts) { Dock = DockStyle.Fill };
			    
				tab_page.Controls.Add(tariff_control);

				// Добавление вкладки с типом расценки
				SpotTypesTabControl.TabPages.Add(tab_page);
			}

			// Called after the type tabs are added so the "+" tab ends up last.
			UpdateAddSpotTypePageVisibility();

			// По умолчанию выбираем первую вкладку.
			mainTabControl.SelectTab(0);
			// The delete button is hidden whenever the form loads, so deleteButton_Click is
			// reachable only if other code shows the button.
			deleteButton.Visible = false;
		}

		/// <summary>
		/// Runs once when the form is shown; FillElementTypes and InitDefaultPaymentType depend on
		/// the data fetched in the constructor.
		/// </summary>
		private void RateSheduleForm_Load(object sender, EventArgs e)
		{
			scaleNameLabel.Text = _tariffScale.Name;
			networkNameLabel.Text = _tariffScale.Network.Name.Trim();
			beginDatePicker.Value = _tariffScale.BeginDate;

            // With no end date the picker keeps its current value but is disabled, and the
            // unlimited box is checked.
            if (_tariffScale.EndDate != null)
            {
                endDatePicker.Value = (DateTime)_tariffScale.EndDate;
            }
			endDatePicker.Enabled = _tariffScale.EndDate != null;
			unlimitedTariffScaleCheckBox.Checked = _tariffScale.EndDate == null;

			exchangeRateTextBox.Text = _tariffScale.ExchangeRate.ToString();

			maxDiscountRateTextBox.Text = _tariffScale.MaxDiscountPercent.ToString();
			maxBonusSpotsTextBox.Text   = _tariffScale.MaxBonusSpots;

            // The grid is in virtual mode, so its row count is set from the list before the data
            // source is bound.
            discountsGrid.RowCount = _discountValues.Count;
			UpdateDiscountItemsGrid();
			FillElementTypes();
			InitDefaultPaymentType();
		}

		/// <summary>
		/// Payment types in the order shown in the combo box; GetSelectedPaymentType maps a combo
		/// index back through this list.
		/// </summary>
		private List<PaymentType> _paymentTypes;
		private void InitDefaultPaymentType()
		{
			// Sorted by name, so combo index and list index match.
			_paymentTypes = _component.DataAccessor.GetPaymentTypes().OrderBy(x => x.Name).ToList();
			int? index = null;
			// Falls back to the payment type with Id 1 when the scale's own type is not found; if
			// neither exists the combo starts with no selection (index -1).
			var paymentType = _paymentTypes.FirstOrDefault(x => x.Id == TariffScale.DefaultPaymentTypeId) ?? _paymentTypes.FirstOrDefault(x => x.Id == 1);
			if (paymentType != null)
				index = _paymentTypes.IndexOf(paymentType);
			_paymentTypes.ForEach(x => defaultPaymentTypeComboBox.Items.Add(x.Name));
			defaultPaymentTypeComboBox.SelectedIndex = index ?? - 1;
		}

		/// <summary>
		/// Returns null for index -1 or any index outside the list; the save handler then stores Id
		/// 1.
		/// </summary>
		private PaymentType GetSelectedPaymentType()
		{
			var index = defaultPaymentTypeComboBox.SelectedIndex;
			if (index < _paymentTypes.Count && index >= 0)
				return _paymentTypes[index];
			return null;
		}

		/// <summary>
		/// Проверяет заданое пользователем значение на правильность например: 10, 100% 
		/// </summary>
		/// <param name="value">Проверяемая строка</param>
		/// <returns>true - Если заданное значение является верным</returns>
		private bool CheckBonusValue(string value)
		{
			/*
			 * Проверяем введенную строку, она должна состоять только из цифр!
			 * а также если встречается знак %, то он является последним символом в строке.
			 */

			for (int i = 0; i < value.Length; i++)
			{
				// A string is accepted when every character is a digit, except that '%' may appear
				// as the last character: "15" and "15%" pass, "%5", "1.5" and "1 5" fail. An empty
				// string runs no iteration and passes.
				char symbol = value[i];

				if (!Char.IsDigit(symbol))
				{
					if (symbol == '%' && i == value.Length - 1)
					{
						continue;
					}
						
					return false;
				}
			}
			
			return true;
		}
        
        /// <summary>
        /// Обработчик сохранения данных пользователем.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void saveButton_Click(object sender, EventArgs e)
		{
			// Validate() returns false when a Validating handler cancels, which stops the save
			// before any Decimal.Parse below.
			if (!this.Validate())
			{
				return;
			}
			
			// Stops the save when the maximum discount rate is below the largest default discount;
			// see FindMaxDiscount.
			if (!ValidatedPercentRate())
			{
				return;
			}
            
			string maxBonus = maxBonusSpotsTextBox.Text.Trim();

			// A scale already in use is never changed in place: the edits are saved as a new scale
			// under a new name, and the discounts and spot-type pricing are copied onto it. The
			// original scale keeps its values, apart from the discount deletions made below.
			if (_component.DataAccessor.IsTariffScaleUsed(_tariffScale))
			{
				// The copy starts empty; all of its fields come from the controls, not from
				// _tariffScale, except the network.
				var new_scale = new TariffScale(_component.DataAccessor);

				var editStringItemForm = new EditStringItemForm(string.Empty);
				// The dialog accepts only a non-empty name that no stored scale already uses.
				editStringItemForm.OnCheckString += delegate(object parent, string str)
									{
										return !string.IsNullOrEmpty(str) && Component.DataAccessor.CheckTariffScaleCountByName(str) == 0;
									};
				editStringItemForm.Text = Resources.Str_TariffScaleNameEmpty;
				editStringItemForm.FieldName = Resources.Str_Name;

				// Cancelling the name dialog aborts the whole save and leaves the form open with
				// nothing written.
				if (editStringItemForm.ShowDialog() != DialogResult.OK)
				{
					return;
				}
                
				new_scale.Name = editStringItemForm.StringName;
				new_scale.BeginDate = beginDatePicker.Value.Date;
				new_scale.EndDate   = unlimitedTariffScaleCheckBox.Checked ? null : (DateTime?)endDatePicker.Value.Date;
				new_scale.ExchangeRate = Decimal.Parse(exchangeRateTextBox.Text);
				new_scale.MaxDiscountPercent = Decimal.Parse(maxDiscountRateTextBox.Text);
				new_scale.MaxBonusSpots = maxBonusSpotsTextBox.Text.Trim();
				new_scale.Network = _tariffScale.Network;
				// GetSelectedPaymentType is called twice; with no selection the stored id is 1.
				new_scale.DefaultPaymentTypeId = GetSelectedPaymentType() != null ? GetSelectedPaymentType().Id : 1;

				int new_scale_id = _component.DataAccessor.AddTariffScale(new_scale);
				// The copy is reloaded by its new id, so the discount values and pricing saved
				// next point at the stored scale.
				new_scale = new TariffScale(new_scale_id, _component.DataAccessor);
				
				// Создаем версию ставки со ссылкой на версию шкалы.
				foreach (var discountValue in _discountValues)
				{
					// Each discount is cloned so that the values in _discountValues stay tied to
					// the original scale.
					var discount_value_version = (DiscountValue)discountValue.Clone();
					
					discount_value_version.TariffScale = new_scale;
					// A clone without a type, or with a negative type id, gets a freshly stored
					// DiscountType named after the value; a type id that is zero or positive is
					// reused as it is.
					if (discount_value_version.Type == null || discount_value_version.Type != null && discount_value_version.Type.Id < 0)
					{
						// GetNewDiscountTypeIdentity returns -1 on failure; that discount is then
						// left out of the copy and the loop goes on.
						var new_Type = new DiscountType { Id = _component.DataAccessor.GetNewDiscountTypeIdentity() };
						if (new_Type.Id == -1)
						{
							// Если от Идентификатора поступила ошибка
							// пропускаем итерацию ставки, не сохраняя ее
							continue;
						}
						new_Type.Name         = discount_value_version.Name;
						new_Type.ApplyMethod  = discount_value_version.ApplyMethod;

						_component.DataAccessor.AddDiscountType(new_Type);

						discount_value_version.Type = new_Type;
					}
					_component.DataAccessor.AddDiscountValue(discount_value_version);
				}

				// Each pricing tab holds its control at index 0; the "+" tab has no controls and
				// is skipped by the count check.
				foreach (TabPage tab_page in SpotTypesTabControl.TabPages)
				{
					if (tab_page.Controls.Count > 0)
					{
						var control = tab_page.Controls[0];

						var tariffication = control as ITariffication;
						if (tariffication != null)
						{
							tariffication.Save(new_scale);
						}
					}
				}
			}
			else
			{
				// The name is not set here; only the scale copy path asks for one.
				_tariffScale.BeginDate = beginDatePicker.Value.Date;
				_tariffScale.ExchangeRate = Decimal.Parse(exchangeRateTextBox.Text);
				_tariffScale.MaxDiscountPercent = Decimal.Parse(maxDiscountRateTextBox.Text);
				_tariffScale.MaxBonusSpots = maxBonus;
				_tariffScale.EndDate = unlimitedTariffScaleCheckBox.Checked ? null : (DateTime?)endDatePicker.Value.Date;
				_tariffScale.DefaultPaymentTypeId = GetSelectedPaymentType() != null ? GetSelectedPaymentType().Id : 1;
				
				// A new scale is inserted and gets its id before any discount value or pricing is
				// saved, since those refer to it.
				if (_tariffScale.IsNew())
				{
					int new_scale_id = _component.DataAccessor.AddTariffScale(_tariffScale);
					_tariffScale.Id = new_scale_id;

					// Log lines share the layout "@ <action> @ Network=id(name),
					// TariffScale=id(name), From=..., To=..."; an unlimited scale logs an empty
					// To.
					var message = new System.Text.StringBuilder();
					message.Append("@ Create tariff scale ");
					message.AppendFormat("@ Network={0}({1}), ",      _tariffScale.Network.Id, _tariffScale.Network.Name);
					message.AppendFormat("TariffScale={0}({1}), ",    _tariffScale.Id, _tariffScale.Name);
					message.AppendFormat("From={0}, ",                _tariffScale.BeginDate.ToString());
					message.AppendFormat("To={0}",                    _tariffScale.EndDate.ToString());

					_component.WriteLog(message.ToString(), Actions.EditTariffScale);
				}
				else
				{
					_component.DataAccessor.UpdateTariffScale(_tariffScale);

					var message = new System.Text.StringBuilder();
					message.Append("@ Edit tariff scale ");
					message.AppendFormat("@ Network={0}({1}), ",      _tariffScale.Network.Id, _tariffScale.Network.Name);
					message.AppendFormat("TariffScale={0}({1}), ",    _tariffScale.Id, _tariffScale.Name);
					message.AppendFormat("From={0}, ",                _tariffScale.BeginDate.ToString());
					message.AppendFormat("To={0}",                    _tariffScale.EndDate.ToString());
					_component.WriteLog(message.ToString(), Actions.EditTariffScale);
				}

				foreach (var discountValue in _discountValues)
				{
					// Every value is rebound to this scale, which matters for values created while
					// the scale had no id yet.
					discountValue.TariffScale = _tariffScale;
					if (discountValue.IsNew())
					{
						// Only a new value whose type id is -1 gets a new type; a new value with
						// another type id is added with that type as it is.
						if (discountValue.Type.Id == -1)
						{
							// Если от Идентификатора поступила ошибка
							// То присваиваем ему новый Id
                            discountValue.Type.Id = _component.DataAccessor.GetNewDiscountTypeIdentity();
							// When no id can be issued the value is skipped and stays new in the
							// list, so a later save tries again.
							if (discountValue.Type.Id == -1)
							{
								// Если не удалось создать новый Id 
								// пропускаем итерацию ставки, не сохраняя ее
								continue;
							}
							discountValue.Type.Name        = discountValue.Name;
					        discountValue.Type.ApplyMethod = discountValue.ApplyMethod;
					        _component.DataAccessor.AddDiscountType(discountValue.Type);
						}
						
						// The returned id makes the value no longer new, so a second save updates
						// it instead of inserting it again.
						discountValue.Id = _component.DataAccessor.AddDiscountValue(discountValue);
					}
					else
					{
						_component.DataAccessor.UpdateDiscountValue(discountValue);
					}
				}

				// Pricing of closed tabs is removed before the open tabs are updated, then the
				// list is cleared so a later save does not remove it twice.
				_removedTariffications.ForEach(x => x.Remove());
				_removedTariffications.Clear();

				foreach (TabPage tab_page in SpotTypesTabControl.TabPages)
				{
					if (tab_page.Controls.Count > 0)
					{
						var control = tab_page.Controls[0];

						var tariffication = control as ITariffication;
						if (tariffication != null)
						{
							tariffication.Update(_tariffScale);
						}
					}
				}
			}

            // Удаляем ставки помеченные пользователем на удаление.
			foreach (var discountValue in _deletedDiscountValues)
			{
				_component.DataAccessor.DeleteDiscountValue(discountValue);
			}
			_deletedDiscountValues.Clear();

			// Setting DialogResult closes the modal form and reports success to the caller.
			DialogResult = DialogResult.OK;
		}

		private void deleteButton_Click(object sender, EventArgs e)
		{
			if (MessageBox.Show(Resources.Str_TariffScaleRemoveConfirmation, Resources.Str_Confirmation,
					MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				// Deletes right after confirmation, independent of Save; unsaved edits in the form
				// are dropped.
				_component.DataAccessor.DeleteTariffScale(_tariffScale);

				var message = new System.Text.StringBuilder();
				message.Append("@ Delete tariff scale ");
				message.AppendFormat("@ Network={0}({1}), ",      _tariffScale.Network.Id, _tariffScale.Network.Name);
				message.AppendFormat("TariffScale={0}({1}), ",    _tariffScale.Id, _tariffScale.Name);
				message.AppendFormat("From={0}, ",                _tariffScale.BeginDate.ToString());
				message.AppendFormat("To={0}",                    _tariffScale.EndDate.ToString());
				_component.WriteLog(message.ToString(), Actions.EditTariffScale);

				DialogResult = DialogResult.OK;
			}        
		}

		private void cancelButton_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}
        
		/// <summary>
		/// Cancelling keeps focus in the box until the text parses as a decimal in the current
		/// culture.
		/// </summary>
		private void exchangeRateTextBox_Validating(object sender, CancelEventArgs e)
		{
			if (IsValidExchangeRate(exchangeRateTextBox.Text))
			{
				return;
			}

			e.Cancel = true;

			string message = Resources.Str_InvalidInputValue;

			eP.SetIconAlignment(exchangeRateTextBox, ErrorIconAlignment.MiddleLeft);
			// A negative padding draws the icon over the box's edge instead of beside it.
			eP.SetIconPadding(exchangeRateTextBox, -20);
			eP.SetError(exchangeRateTextBox, message);
		}

		private void exchangeRateTextBox_Validated(object sender, EventArgs e)
		{
			// An empty string removes the error icon.
			eP.SetError(exchangeRateTextBox, String.Empty);
		}

		private void maxBonusSpotsTextBox_Validating(object sender, CancelEventArgs e)
		{
			// The text is trimmed before the check, so leading or trailing spaces are allowed; the
			// save stores it trimmed too.
			string text = maxBonusSpotsTextBox.Text.Trim();

			if (CheckBonusValue(text))
			{
				return;
			}

			e.Cancel = true;

			string message = Resources.Str_MaxBonusSpotsWarning;

			eP.SetIconAlignment(maxBonusSpotsTextBox, ErrorIconAlignment.MiddleLeft);
			eP.SetIconPadding(maxBonusSpotsTextBox, -20);
			eP.SetError(maxBonusSpotsTextBox, message);
		}

		private void maxBonusSpotsTextBox_Validated(object sender, EventArgs e)
		{
			eP.SetError(maxBonusSpotsTextBox, String.Empty);
        }

		/// <summary>
		/// Проверка на основе перерасчета со всеми значениями. Объединение правила
		/// максимальной скидки тут.
		/// </summary>
		/// <returns></returns>
        private bool ValidatedPercentRate()
        {
			// Any parse failure is swallowed and counts as valid; the range checks in the text box
			// handlers cover bad text.
			try
			{
				decimal discountValue = Decimal.Parse(maxDiscountRateTextBox.Text);

				// Example: defaults of 5 and 12 counted in the check give 12; a limit of 10 fails
				// with the message, a limit of 12 passes.
				decimal maxDiscount = FindMaxDiscount(_discountValues);
				if (discountValue < maxDiscount)
				{
					string message = string.Format(Resources.Str_TotalDiscountOverflow, maxDiscount);
					eP.SetError(maxDiscountRateTextBox, message);
					MessageBox.Show(message, Resources.Str_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false;
				}

                eP.SetError(maxDiscountRateTextBox, String.Empty);
			}
			catch {}
            
			return true;
        }

		/// <summary>
		/// Поиск максимальной скидки из состава всех скидок к расчету.
		/// </summary>
		/// <param name="discounts"></param>
		/// <returns></returns>
	    private decimal FindMaxDiscount(List<DiscountValue> discounts)
	    {
		    decimal maxDiscount = 0;

			foreach (DiscountValue discountItem in discounts)
			{
				// Only values whose type is a Discount (not a Margin) and that are marked for the
				// check are counted; an empty list gives 0, so any non-negative limit passes.
				if (discountItem.Type.ApplyType == DiscountApplyType.Discount && discountItem.UseInMaxDiscountCalculation == true)
				{
					maxDiscount = Math.Max((decimal)discountItem.DefaultValue, maxDiscount);
				}
			}

			return maxDiscount;
	    }

        /// <summary>
        /// Событие на проверку ввода в поле "Ограничение суммарной скидки"
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void maxDiscountRateTextBox_Validating(object sender, CancelEventArgs e)
        {
            // Out-of-range text cancels the focus change; an in-range limit below the largest
            // default only sets the icon and shows the message box, without cancelling.
            if (!IsValidPercentValue(GetMaxDiscountRate()))
            {
                e.Cancel = true;
                string message = Resources.Str_InvalidInputValue;
                eP.SetIconAlignment(maxDiscountRateTextBox, ErrorIconAlignment.MiddleRight);
                eP.SetIconPadding(maxDiscountRateTextBox, -20);
                eP.SetError(maxDiscountRateTextBox, message);
            }
            else
            {
                ValidatedPercentRate();
            }
        }

        /// <summary>
        /// Runs the same checks again after focus leaves, so the icon reflects the final text.
        /// </summary>
        private void maxDiscountRateTextBox_Validated(object sender, EventArgs e)
        {
            if (!IsValidPercentValue(GetMaxDiscountRate()))
            {
                string message = Resources.Str_InvalidInputValue;
                eP.SetIconAlignment(maxDiscountRateTextBox, ErrorIconAlignment.MiddleRight);
                eP.SetIconPadding(maxDiscountRateTextBox, -20);
                eP.SetError(maxDiscountRateTextBox, message);
            }
            else
            {
                ValidatedPercentRate();
            }
        }

		/// <summary>
		/// Read by TarificationControl instances, which receive this form as their owner.
		/// </summary>
		public TariffScale TariffScale
		{
			get { return _tariffScale; }
		}
		public MediaPlannerControl Component
		{
			get { return _component; }
		}

		/// <summary>
		/// Any decimal passes, including zero and negative values.
		/// </summary>
		private static bool IsValidExchangeRate(string rate_string)
		{
			decimal temp;
			bool    res = Decimal.TryParse(rate_string, out temp);			
			return res;
		}
		/// <summary>
		/// Both ends are included, so 0 and 100 pass; GetMaxDiscountRate's -1 for bad text fails
		/// here.
		/// </summary>
		private static bool IsValidPercentValue(double value)
		{
			return value >= 0 && value <= 100;
		}

		/// <summary>
		/// Обновить грид скидок
		/// </summary>
		private void UpdateDiscountItemsGrid()
		{
			// The grid source is rebuilt from scratch after each change, so it always mirrors
			// _discountValues in order.
			var discounts = new List<DiscountItemView>();

			foreach (var discountValue in _discountValues)
			{
				discounts.Add(new DiscountItemView(discountValue));
			}

			discountsGrid.DataSource = discounts;
		}

		/// <summary>
		/// Получить выбранную скидку из таблицы.
		/// </summary>
		/// <returns>Выбранная скидка</returns>
		private DiscountValue GetSelectedItem()
		{
			// The grid allows one selected row at most, so only the first selected row is read.
			if (discountsGrid.SelectedRows.Count == 0)
			{
				return null;
			}

			var item_view = (DiscountItemView)discountsGrid.SelectedRows[0].DataBoundItem;
			if (item_view != null)
			{
				// Returns the wrapped instance itself, so edits made through DiscountEditForm
				// change the entry in _discountValues.
				return item_view.GetValue();
			}

			return null;
		}

		/// <summary>
		/// Обработчик нажатия на кнопку для создания скидки
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void CreateDiscountButton_Click(object sender, EventArgs e)
		{
			// New discounts are manual and counted in the maximum-discount check; the type is left
			// empty for the save handler.
			var discount = new DiscountValue
						   {
							   Type = new DiscountType(),
							   ApplyMethod = DiscountApplyMethod.Manual,
                               UseInMaxDiscountCalculation = true
						   };

			var form = new DiscountEditForm(discount);
			form.OnCheckDiscountValue += OnCheckDiscountValue;
			// The value is added only when the dialog is not cancelled, and it is stored only on
			// save.
			if (form.ShowDialog() == DialogResult.Cancel)
			{
				return;
			}

			_discountValues.Add(discount);

			UpdateDiscountItemsGrid();
			
			// Rechecks the limit, since a new default may exceed it.
			ValidatedPercentRate();
		}

		/// <summary>
		/// Обработчик нажатия на кнопку для редактирования скидки
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void EditDiscountBtn_Click(object sender, EventArgs e)
		{
			ShowDiscountEditForm();
		}

	    private void ShowDiscountEditForm()
	    {
			// Edits the selected object directly; a cancelled dialog returns early, so the grid is
			// not refreshed then.
			var selectDiscount = GetSelectedItem();
			if (selectDiscount == null)
			{
				return;
			}

			var form = new DiscountEditForm(selectDiscount);
			form.OnCheckDiscountValue += OnCheckDiscountValue;
			if (form.ShowDialog() == DialogResult.Cancel)
			{
				return;
			}
			UpdateDiscountItemsGrid();

			ValidatedPercentRate();
			
	    }

		/// <summary>
		/// The checks run in order and stop at the first failure. Example: Min 5, Max 3 passes the
		/// range checks, then fails on Max below Min; Min 0, Max 15, Default 20 fails the last
		/// check.
		/// </summary>
		private static bool OnCheckDiscountValue(DiscountValue discount_value)
		{
			if (!IsValidPercentValue(discount_value.MinValue))
			{
				MessageBox.Show(Resources.Str_InvalidInputValue, Resources.Str_Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}

			if (!IsValidPercentValue(discount_value.MaxValue))
			{
				MessageBox.Show(Resources.Str_InvalidInputValue, Resources.Str_Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}

			if (discount_value.MaxValue < discount_value.MinValue)
			{
				MessageBox.Show(Resources.Str_TariffScaleForm_MaxDiscountValueTooLess, Resources.Str_Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}

			if (discount_value.DefaultValue < discount_value.MinValue ||
				discount_value.DefaultValue > discount_value.MaxValue)
			{
				MessageBox.Show(Resources.Str_TariffScaleForm_DefaultDiscountValueInvalidRange, Resources.Str_Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			
			return true;
		}

		/// <summary>
		/// Обработчик нажатия на кнопку для удаления скидки
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void deleteDiscountBtn_Click(object sender, EventArgs e)
		{
			// A value removed here disappears from the grid at once but is deleted from storage
			// only on save.
			var selectedValue = GetSelectedItem();
			if (selectedValue == null)
			{
				MessageBox.Show(Resources.Str_ChooseLine);
				return;
			}

			// Values tied to a base discount cannot be removed; the delete button is also disabled
			// for them.
			if (!CanDeleteDiscountValue(selectedValue))
			{
				return;
			}

			// A never-saved value is simply dropped from the list, since nothing is stored yet.
			if (selectedValue.IsNew())
			{
				_discountValues.Remove(selectedValue);
			}
			else
			{
				// A stored value still used by a schedule is refused and stays in the list.
				if (_component.DataAccessor.GetUsedDiscounts(selectedValue).Count > 0)
				{
					MessageBox.Show(Resources.Str_DiscountInUseInSchedule);
					return;
				}
				_deletedDiscountValues.Add(selectedValue);
				_discountValues.Remove(selectedValue);
			}
			
			UpdateDiscountItemsGrid();
			
			ValidatedPercentRate();
		}

		/// <summary>
		/// Получить информацию о возможности удаления скидки
		/// (В данный момент скидки привязанные к базовой удалять невозможно)
		/// </summary>
		/// <returns></returns>
		private bool CanDeleteDiscountValue(DiscountValue discount)
		{
			// A value with no type counts as deletable.
			if (discount.Type == null)
			{
				return true;
			}
			
			return discount.Type.BaseDiscountID == null;		
		}

		/// <summary>
		/// Обработчик события изменения оборудования для редактирования скидок
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void discountsGrid_SelectionChanged(object sender, EventArgs e)
		{
			var selectedValue = GetSelectedItem();

			// Keeps the toolbar in step with the selection, so edit and delete act only on a row
			// that exists.
			editDiscountBtn.Enabled  = selectedValue != null;
			deleteDiscountBtn.Enabled = selectedValue != null && CanDeleteDiscountValue(selectedValue);
		}

		private double GetMaxDiscountRate()
		{
			// -1 marks text that cannot be converted, such as an empty box, so IsValidPercentValue
			// rejects it.
			double rate = -1;
			try
			{
				rate = Convert.ToDouble(maxDiscountRateTextBox.Text);
			}
			catch {}

			return rate;
		}

		/// <summary>
		/// Runs on each edit, so the icon and the check against the discount defaults update while
		/// typing, and the message box can appear during typing.
		/// </summary>
		private void maxDiscountRateTextBox_TextChanged(object sender, EventArgs e)
		{
            if (!IsValidPercentValue(GetMaxDiscountRate()))
			{
				string message = Resources.Str_InvalidInputValue;
				eP.SetIconAlignment(maxDiscountRateTextBox, ErrorIconAlignment.MiddleRight);
				eP.SetIconPadding(maxDiscountRateTextBox, -20);
				eP.SetError(maxDiscountRateTextBox, message);
			}
			else
			{
                ValidatedPercentRate();
			}
		}
		/// <summary>
		/// Редактирование ставки по двойному клику
		/// </summary>
        private void DiscountsGrid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A negative index means a header cell was clicked, which must not open the editor.
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                return;
            }
            ShowDiscountEditForm();
        }

        /// <summary>
        /// Выбор бессрочного расценочной шкалы
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCheckUnlimitedTariffScale(object sender, EventArgs e)
		{
			// Only toggles the picker; the save handler reads the check box to decide whether the
			// end date is null.
			endDatePicker.Enabled = !unlimitedTariffScaleCheckBox.Checked;
		}

        /// <summary>
        /// Обработчик создания новой расценки для типа показа.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void SpotTypesTabControl_Selecting(object sender, TabControlCancelEventArgs e)
		{
			// The "+" tab is never selected; it acts only through the MouseDown handler.
			if (SpotTypesTabControl.Contains(addSpotTypePage))
			{
				if (e.TabPageIndex == (SpotTypesTabControl.TabCount - 1))
				{
					e.Cancel = true; 
				}
			}
		}

		private void SpotTypesTabControl_MouseDown(object sender, MouseEventArgs e)
		{
			var last_tab_index = SpotTypesTabControl.TabCount - 1;
			// The "+" tab is detected by its bounds, and only when it is present as the last tab.
			bool is_add_page_clicked = SpotTypesTabControl.Contains(addSpotTypePage) &&
				SpotTypesTabControl.GetTabRect(last_tab_index).Contains(e.Location);

			if (is_add_page_clicked)
			{
				// Only a left click on "+" adds tabs; a right click on it does nothing, so the
				// context menu never opens for "+".
				if (e.Button != MouseButtons.Left)
				{
					return;
				}
					
				AddNewSpotTypePage();
			}
			else
			{
				if (e.Button != MouseButtons.Right)
				{
					return;
				}
					
				ShowSpotTypePageContextMenu(e.Location);
			}
		}

		private void AddNewSpotTypePage()
		{
			// Show types are matched to tabs by the tab text, so the offer lists only types with
			// no tab yet.
			var added_type_names = SpotTypesTabControl.TabPages.Cast<TabPage>().Select(x => x.Text).ToList();

			var not_added_types = AllSpotShowTypes.Where(x => !added_type_names.Contains(x.Name)).Select(x => x.Name).ToList();
			// When nothing is left to add, no dialog opens.
			if (not_added_types.Count == 0)
			{
				return;
			}

			var select_item_form = new SelectStringItemsForm(not_added_types, Resources.Str_SpotTypeName);
			
			DialogResult result = select_item_form.ShowDialog();
			if (result != DialogResult.OK)
			{
				return;
			}

			var selected_type_names = select_item_form.SelectedItems;

			foreach (var selected_type_name in selected_type_names)
			{
				// TabCount - 1 is the position of the "+" tab, so each new tab goes just before it
				// and "+" stays last.
				var insert_position = SpotTypesTabControl.TabCount - 1;
				// First() relies on the selected name coming from AllSpotShowTypes, so a match
				// always exists.
				var show_type = AllSpotShowTypes.First(x => x.Name == selected_type_name);
				var tab_page = new TabPage(selected_type_name);

				var tariff_control = new TarificationControl(_component, this, show_type, TariffScaleBaseCosts) { Dock = DockStyle.Fill };
				tab_page.Controls.Add(tariff_control);

				SpotTypesTabControl.TabPages.Insert(insert_position, tab_page);
				SpotTypesTabControl.SelectedIndex = insert_position;
				SpotTypesTabControl.TabPages[insert_position].UseVisualStyleBackColor = true;				
			}

			// Removes "+" when the last missing type has just been added.
			UpdateAddSpotTypePageVisibility();
		}

		private void ShowSpotTypePageContextMenu(Point click_location)
		{
			TabPage clicked_tab_page = null;
			// Finds the tab under the cursor; a click outside every tab header opens no menu.
			for (int i = 0; i < SpotTypesTabControl.TabPages.Count; i++)
			{
				if (SpotTypesTabControl.GetTabRect(i).Contains(click_location))
				{
					clicked_tab_page = SpotTypesTabControl.TabPages[i];
					break;
				}
			}
			if (clicked_tab_page == null)
			{
				return;
			}

			SpotTypesTabControl.SelectedTab = clicked_tab_page;
			// The Tag carries the clicked page to RemoveToolStripMenuItem_Click.
			SpotTypesTabContextMenuStrip.Tag = clicked_tab_page;
			SpotTypesTabContextMenuStrip.Show(SpotTypesTabControl, click_location);
		}

		private void RemoveToolStripMenuItem_Click(object sender, EventArgs e)
		{			
            var selected_tab_page = SpotTypesTabContextMenuStrip.Tag as TabPage;
            
			if (selected_tab_page == null)
			{
				return;
			}

			// The tab is removed at once, and "+" comes back if its type is now missing.
			SpotTypesTabControl.TabPages.Remove(selected_tab_page);
			UpdateAddSpotTypePageVisibility();

			if (selected_tab_page.Controls.Count == 0)
			{
				return;
			}

			var control = selected_tab_page.Controls[0];
			var remove_tariffication = control as ITariffication;
			if (remove_tariffication == null)
			{
				return;
			}
			
			// Only queued: the stored pricing is removed by Remove() during an in-place save, and
			// the copy path leaves it untouched.
			_removedTariffications.Add(remove_tariffication);
		}

		private void UpdateAddSpotTypePageVisibility()
		{
			var added_type_names = SpotTypesTabControl.TabPages.Cast<TabPage>().Select(x => x.Text).ToList();

            // True when at least one show type has no tab; "+" is added or removed to match, so
            // the call is idempotent.
            var has_no_added_types = AllSpotShowTypes.Any(x => !added_type_names.Contains(x.Name));
			if (has_no_added_types && !SpotTypesTabControl.TabPages.Contains(addSpotTypePage))
			{
				SpotTypesTabControl.TabPages.Add(addSpotTypePage);
			}

			if (!has_no_added_types && SpotTypesTabControl.TabPages.Contains(addSpotTypePage))
			{
				SpotTypesTabControl.TabPages.Remove(addSpotTypePage);
			}
		}

	    #region DiscountItemView
		/// <summary>
		/// Read-only row for the discounts grid; its property names match the columns'
		/// DataPropertyName values, and each getter formats the wrapped value on every read.
		/// </summary>
		private class DiscountItemView
		{
			private readonly DiscountValue _discountValue;

			public DiscountItemView(DiscountValue value)
			{
				_discountValue = value;
			}

			public DiscountValue GetValue()
			{
				return _discountValue;
			}

			public string Name
			{
				get { return _discountValue.Name; }
			}

			public string ApplyMethod
			{
				get { return _discountValue.ApplyMethod.Title; }
			}

			public string DiscountVolumeType
			{
				get
				{
					// Any base type other than volume discount is shown as a spot discount.
					if (_discountValue.Type.BaseDiscountType == BaseDiscountType.VolumeDiscount)
					{
						return Resources.Str_VolumeDiscount;
					}
					return Resources.Str_SpotDiscount;
				}
			}

			public string DefaultValue
			{
				get { return _discountValue.DefaultValue.ToString(); }
			}

			public string MinValue
			{
				get { return _discountValue.MinValue.ToString(); }
			}

			public string MaxValue
			{
				get { return _discountValue.MaxValue.ToString(); }
			}

			public string ApplyType
			{
				get
				{
					// Types other than Discount and Margin show an empty cell.
					switch (_discountValue.Type.ApplyType)
					{
						case DiscountApplyType.Discount:
							return Resources.Str_Discount;
						case DiscountApplyType.Margin:
							return Resources.Str_Margin;
						default:
							return "";
					}
				}
			}

			public string CombinationType
			{
				get
				{
					// Combination types other than Addition and Multiplication show an empty cell.
					switch (_discountValue.DiscountCombinationType)
					{
						case DiscountCombinationType.Addition:
							return Resources.Str_Addition;
						case DiscountCombinationType.Multiplication:
							return Resources.Str_Multiplication;
						default:
							return "";
					}
				}
			}
			}
		#endregion
	}
}

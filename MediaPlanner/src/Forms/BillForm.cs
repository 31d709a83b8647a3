/*
 * Edits one bill (Account), either an existing one passed in or a new one prefilled from a media
 * plan, and saves it through component.DataAccessor. The constructor fixes the account and the
 * contractor list, and BillForm_Load copies the account into the controls. Picking a contractor
 * reloads its organizations and media plans into the checked combo. UpdatePrice then derives spot
 * count and amount from the checked plans or from the stored account. createButton_Click
 * validates, logs, writes the controls back into the account, saves it, and deletes unlinked plans
 * and removed services. The editing and isFormLoaded flags stop the amount, count and middle-price
 * TextChanged handlers from feeding each other or firing during Load.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using MediaPlanner.ObjectModel;
using MediaPlanner.Properties;
using MediaPlanner.Reports;
using MediaPlanner.Utilities;
using Solrovan.Sys;
using storm.controls;

namespace MediaPlanner.Forms
{
	public partial class BillForm : Form
	{
		/// <summary>
		/// The bill being edited; the constructor sets it in both branches, so it is non-null from
		/// then on.
		/// </summary>
		private Account account = null;
		/// <summary>
		/// Plan the form was opened for, or null; it is pre-checked when creating a bill and gives
		/// the fallback organization.
		/// </summary>
		private MediaPlan mediaPlan = null;
		/// <summary>
		/// Source of DataAccessor, Settings, VatCoeff, permission checks and log writing for the
		/// whole form.
		/// </summary>
		private MediaPlannerControl component = null;
		/// <summary>
		/// Re-entrancy guard: the amount, count and middle-price handlers set each other's text,
		/// and without it each update would set off another round of recalculation.
		/// </summary>
		private bool editing = false;
		private MediaPlannerControl parentControl = null;
		/// <summary>
		/// Set true only while BillForm_Load runs, so the TextChanged handlers skip their
		/// recalculation while loaded values are being filled in.
		/// </summary>
		private bool isFormLoaded = false;

		/// <summary>
		/// Opens the form for a new bill with no preset contractor, plan or account.
		/// </summary>
		public BillForm(MediaPlannerControl component, MediaPlannerControl parentControl)
			: this(component, null, null, null, parentControl)
		{
		}

		public BillForm(MediaPlannerControl component, Account account, MediaPlannerControl parentControl)
			: this(component, null, null, account, parentControl)
		{
		}

		/// <summary>
		/// mediaPlan must not be null, because its Covenantee is read to pick the contractor.
		/// </summary>
		public BillForm(MediaPlannerControl component, MediaPlan mediaPlan, MediaPlannerControl parentControl)
			: this(component, mediaPlan.Covenantee, mediaPlan, null, parentControl)
		{
		}

		public BillForm(MediaPlannerControl component, Covenantee covenantee, MediaPlannerControl parentControl)
			: this(component, covenantee, null, null, parentControl)
		{
		}

		/// <summary>
		/// Services removed in the grid; they are deleted from storage only when the bill is saved,
		/// so cancelling keeps them.
		/// </summary>
		private List<AccountService> deletedItems = new List<AccountService>();
		/// <summary>
		/// Binds account.AdditionServices to the services grid; after the list is changed in place,
		/// ResetBindings must be called to refresh the grid.
		/// </summary>
		private BindingSource accountServiceSource = new BindingSource();

		public BillForm(MediaPlannerControl component, Covenantee covenantee, MediaPlan mediaPlan, Account acc, MediaPlannerControl parentControl)
		{
			// InitializeComponent must come first, because every line below touches
			// designer-created controls.
			InitializeComponent();
			this.component = component;
			this.parentControl = parentControl;
			this.mediaPlan = mediaPlan;
			// Default date; BillForm_Load replaces it when the account already has a date.
			billDatePicker.Value = DateTime.Now.Date;
			if (acc != null)//редактируем существующий счет
			{
				account = acc;
				// For an existing bill the additional services are loaded from storage and replace
				// whatever the object held.
				account.AdditionServices = component.DataAccessor.GetAccountServices(account);
			}
			else//создаем новый счет
			{
				account = new Account();
				if (mediaPlan != null)
				{
					// A new bill takes the plan's ReleasedCost when set, otherwise its Cost.
					account.Price = mediaPlan.ReleasedCost ?? mediaPlan.Cost;
					// Counts spots from the plan's begin date up to the day after its end date, so
					// the last day is included; the last argument is 0 below Reserved status and 1
					// otherwise.
					account.SpotsCount = MediaGridView.GetPhonogramsCount(mediaPlan, component, mediaPlan.BeginDate.Date, mediaPlan.EndDate.Date.AddDays(1), mediaPlan.Status < MediaPlanStatus.Reserved ? 0 : 1);
				}
				// Payment buttons stay disabled for a new, unsaved bill.
				addPaymentBtn.Enabled = false;
				changePaymentBtn.Enabled = false;
				removePaymentBtn.Enabled = false;
			}
			accountServiceSource.DataSource = account.AdditionServices;


			// Without the right to see other contractors, only those whose responsible manager is
			// the logged-in user are offered.
			List<Covenantee> covenantees = component.DataAccessor.GetCovenantees();
			if (!component.CheckPermission(RIGHTS.ACC_MP_LOOK_OTHER_COVENANTEE, true))
				covenantees = covenantees.Where(c => c.ResponsibleManager.Id == component.LogginUserId).ToList();
			covenanteeComboBox.DataSource = covenantees;
			covenanteeComboBox.DisplayMember = "Name";
			covenanteeComboBox.ValueMember = "Id";
			covenanteeComboBox.EndUpdate();
			organizationComboBox.DisplayMember = "Name";
			organizationComboBox.ValueMember = "Id";
			mediaPlanComboBox.DisplayMember = "Name";
			// Setting SelectedItem raises SelectedIndexChanged, which fills organizations and
			// media plans for that contractor; it only takes effect if the object is found in the
			// list.
			if (mediaPlan != null && mediaPlan.Covenantee != null)
			{
				covenanteeComboBox.SelectedItem = mediaPlan.Covenantee;
			}
			else if (covenantee != null)
			{
				covenanteeComboBox.SelectedItem = covenantee;
			}


			accountServicesDataGridView.DataSource = accountServiceSource;

			// Shows the currency alone, or "currency/unit" when a conditions unit is configured.
			currencyLabel.Text = currencyLabel.Text = string.IsNullOrEmpty(Resources.Str_ConditionsUnit) ? component.Settings.CurrencyName :
				String.Format("{0}/{1}", component.Settings.CurrencyName, Resources.Str_ConditionsUnit);
		}

		/// <summary>
		/// Отмечаем в комбобоксе медиапланы счета.
		/// Если у счета нет медиапланов, отмечается медиаплан, для которого создается счет
		/// </summary>
		/// <param name="accountMediaplans">Медиапланы счета</param>
		private void SetCheckedMediaplans(List<AccountMediaPlan> accountMediaplans)
		{
			// For each plan item: an existing bill checks the items whose plan Id matches one of
			// its links; a bill with no links checks only the plan the form was opened for. Items
			// without a plan are skipped.
			for (int i = 0; i < mediaPlanComboBox.Items.Count; i++)
			{
				CheckedComboBoxItem item = mediaPlanComboBox.Items[i] as CheckedComboBoxItem;
				if (item != null)
				{
					AccountMediaPlan accMp = (AccountMediaPlan)item.Item;
					var mp = accMp.MediaPlan;

					if (mp == null)
						continue;

					AccountMediaPlan cur = null;
					//редактируемый счет
					if (accountMediaplans.Count > 0)
						cur = accountMediaplans.FirstOrDefault(x => x.MediaPlan != null && x.MediaPlan.Id == mp.Id);
					else
						cur = mediaPlan != null && mp.Id == mediaPlan.Id ? accMp : null;//режим создания(если был задан медиаплан)

					if (cur != null)
					{
						// Copying the stored link's Id and Account onto the combo item makes the
						// item stand for the saved link, not for a new one.
						accMp.Id = cur.Id;
						accMp.Account = cur.Account;
						mediaPlanComboBox.SetItemChecked(i, true);
					}
					else
					{
						mediaPlanComboBox.SetItemChecked(i, false);
					}
				}
			}
		}

		/// <summary>
		/// Получение списка отмеченных медиапланов
		/// </summary>
		private List<AccountMediaPlan> GetCheckedMediaplans()
		{
			// Returns the AccountMediaPlan wrapped by each checked item; an empty list when
			// nothing is checked.
			List<AccountMediaPlan> result = new List<AccountMediaPlan>();
			foreach (object item in mediaPlanComboBox.CheckedItems)
			{
				CheckedComboBoxItem obj = item as CheckedComboBoxItem;
				if (obj != null)
				{
					result.Add((AccountMediaPlan)obj.Item);
				}
			}
			return result;
		}

		private void BillForm_Load(object sender, EventArgs e)
		{
			isFormLoaded = true;
			// With automatic naming the number can't be typed in.
			billNumberTextBox.Enabled = !component.Settings.BillNameAutoGenerate;
			if (account != null)
			{
				//auto generate
				billNumberTextBox.Text = (component.Settings.BillNameAutoGenerate && account.IsNew()) ? component.DataAccessor.GetNextBillName() : account.Number;

				// An unchecked date picker means the bill has no date, and saving stores null.
				if (account.Date != null)
				{
					billDatePicker.Value = account.Date.Value;
					billDatePicker.Checked = true;
				}
				else
				{
					billDatePicker.Checked = false;
				}

				rentAmountWithVatTextBox.Enabled = component.Settings.VatEnabled;
				midlePriceWithVatTextBox.Enabled = component.Settings.VatEnabled;

				if (account.Price != null)
				{
					rentAmountTextBox.Text = account.Price.Value.ToString("N2");
					if (component.Settings.VatEnabled)
					{
						// Example: Price 1000 with VatCoeff 0.2 gives 1000 × 1.2 = 1,200.00.
						decimal amountWithVat = account.Price.Value * (1 + component.VatCoeff);
						rentAmountWithVatTextBox.Text = amountWithVat.ToString("N2");
					}
				}
				else
				{
					rentAmountTextBox.Text = string.Empty;
					rentAmountWithVatTextBox.Text = string.Empty;
				}
				if (account.SpotsCount != null)
				{
					rentCountTextBox.Text = account.SpotsCount.Value.ToString();
				}
				else
				{
					rentCountTextBox.Text = string.Empty;
				}

				// Selecting the account's contractor refills the lists through the change event;
				// otherwise the lists are filled explicitly for the contractor already selected.
				if (account.Covenantee != null)
				{
					covenanteeComboBox.SelectedItem = account.Covenantee;
				}
				else if (covenanteeComboBox.SelectedItem != null)
				{
					FillDataByContractor((Covenantee)covenanteeComboBox.SelectedItem);
				}
				if (account.Organization != null)
				{
					organizationComboBox.SelectedItem = account.Organization;
				}
				// Falls back to the plan's organization; this runs after the organization list was
				// rebuilt for the contractor.
				if (account.Organization == null && mediaPlan != null && mediaPlan.Organization != null)
				{
					organizationComboBox.SelectedItem = mediaPlan.Organization;
				}

				// Must follow the contractor selection, because that is what fills the combo items
				// being checked here.
				SetCheckedMediaplans(account.AccountMediaplans);

				if (account.Covenantee != null)
				{
					DataTable table = component.DataAccessor.CreatePaymentsTableView(account.Covenantee.Id, account.Id);
					paymentGrid.DataSource = table;
				}


				barterCheckBox.Checked = account.Barter;

				createButton.Text = Resources.Str_AcceptChanges;
			}
			else
			{
				billNumberTextBox.Text = component.DataAccessor.GetNextBillName();
			}
			// Runs while the auto checkbox is still in its designer state, so the fields show the
			// stored price and count first.
			UpdatePrice();
			BtnsChangeStatus();

			// Checking the box raises OnAmountTypeChanged, which locks the fields and recomputes
			// the values from the checked plans.
			autoAmountCheckBox.Checked = account.EditType == AccountEditType.Auto;
			isFormLoaded = false;
		}

		private void UpdateMiddlePriceEdit()
		{
			try
			{
				// Empty text counts as 0; text that can't be parsed throws and is ignored, leaving
				// the derived fields as they were.
				decimal cost = rentAmountTextBox.Text != "" ? decimal.Parse(rentAmountTextBox.Text) : 0;
				decimal count = rentCountTextBox.Text != "" ? decimal.Parse(rentCountTextBox.Text) : 0;
				if (count != 0)
				{
					// Example: amount 1500 and count 30 give a middle price of 50.00.
					decimal middleCost = cost / count;
					midlePricetextBox.Text = middleCost.ToString("N2");
					// With VAT disabled the VAT fields are not touched here.
					if (component.Settings.VatEnabled)
					{
						decimal priceWithVat = cost * (1 + component.VatCoeff);
						rentAmountWithVatTextBox.Text = priceWithVat.ToString("N2");
						priceWithVat = middleCost * (1 + component.VatCoeff);
						midlePriceWithVatTextBox.Text = priceWithVat.ToString("N2");
					}
				}
				else
				{
					// A zero count clears all derived fields instead of dividing by zero.
					midlePricetextBox.Text = "";
					rentAmountWithVatTextBox.Text = "";
					midlePriceWithVatTextBox.Text = "";
				}
			}
			catch (Exception)
			{
			}
		}

		private void covenanteeComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			Covenantee selectedItem = (Covenantee)covenanteeComboBox.SelectedItem;
			// Clearing the selection leaves the organization and plan lists as they are.
			if (selectedItem == null)
			{
				return;
			}
			FillDataByContractor(selectedItem);
		}

		private void FillDataByContractor(Covenantee contractor)
		{
			List<Organization> organizations = component.DataAccessor.GetOrganizations(contractor);
			organizationComboBox.DataSource = organizations;

			List<MediaPlan> mediaPlans = component.DataAccessor.GetMediaPlans(contractor);
			// Without the right to see other plans, only plans that list the logged-in user as an
			// owner are offered.
			if (!component.CheckPermission(RIGHTS.ACC_MP_LOOK_OTHER_MP, true))
				mediaPlans = mediaPlans.Where(c => c.ContainsOwner(component.LogginUserId)).ToList();
			// Clearing drops every previous check, so after a contractor change nothing is checked
			// and Create stays disabled until a plan is ticked.
			mediaPlanComboBox.Items.Clear();
			mediaPlanComboBox.Text = "";
			for (int i = 0; i < mediaPlans.Count; i++)
			{
				MediaPlan mediaplan = mediaPlans[i];
				// Each plan is wrapped in a new link to the current account; SetCheckedMediaplans
				// later copies saved link Ids onto these wrappers.
				AccountMediaPlan item = new AccountMediaPlan(account, mediaplan);
				mediaPlanComboBox.Items.Add(new CheckedComboBoxItem(mediaplan.Name, item, i));
			}
			if (mediaPlanComboBox.Items.Count == 0)
			{
				// A contractor with no plans gets zero amount and count.
				ResetAllCostFields();
			}
			createButton.Enabled = mediaPlanComboBox.CheckedItems.Count > 0;
		}

		private void cancelButton_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		private void ResetAllCostFields()
		{
			// A zero count makes UpdateMiddlePriceEdit clear the middle-price and VAT fields.
			rentAmountTextBox.Text = "0";
			rentCountTextBox.Text = "0";
			UpdateMiddlePriceEdit();
		}

		private void createButton_Click(object sender, EventArgs e)
		{
			if (!ValidateData()) return;

			Covenantee contractor = (Covenantee)covenanteeComboBox.SelectedItem;
			Organization payer = (Organization)organizationComboBox.SelectedItem;
			List<AccountMediaPlan> accountMediaplans = GetCheckedMediaplans();

			//Составляем список элементов от которых нам необходимо избавиться
			List<AccountMediaPlan> delMediaplans = new List<AccountMediaPlan>();
			// Collects the stored links whose plan is no longer checked; this must happen before
			// account.AccountMediaplans is overwritten below.
			foreach (AccountMediaPlan accMp in account.AccountMediaplans)
			{
				if (accMp.MediaPlan == null)
					continue;

				if (!accountMediaplans.Exists(x => x.MediaPlan != null && x.MediaPlan.Id == accMp.MediaPlan.Id))
				{
					delMediaplans.Add(accMp);
				}
			}

			//Запись в лог
			StringBuilder logString = new StringBuilder();
			if (account.Covenantee != null)
				logString.AppendFormat("Contractor={0}({1}), ", account.Covenantee.Id, account.Covenantee.Name);
			logString.AppendFormat("Account={0}({1}), ", account.Id, billNumberTextBox.Text.Trim());
			if (account.Date != null)
				logString.AppendFormat("Date={0}", account.Date);

			// A new bill under automatic naming gets a fresh generated name; otherwise the trimmed
			// text is used.
			string number = (component.Settings.BillNameAutoGenerate && account.IsNew()) ? component.DataAccessor.GetNextBillName() : billNumberTextBox.Text.Trim();

			// Id −1 marks an unsaved bill; this decides between create and update in both logging
			// and saving.
			if (account.Id == -1)
			{
				StringBuilder newMpsString = new StringBuilder();
				newMpsString.Append("@ Create bill ");
				foreach (AccountMediaPlan acc in accountMediaplans)
				{
					if (acc.MediaPlan != null)
						newMpsString.AppendFormat("@ Mediaplan={0}({1}), ", acc.MediaPlan.Id, acc.MediaPlan.Name);
				}
				logString.Append(newMpsString);

				component.WriteLog(logString.ToString(), Actions.CreateBill);
			}
			else
			{
				StringBuilder updatelogString = new StringBuilder();
				updatelogString.AppendFormat("@ Update bill @ Name={0}, ", number);
				logString.Append(updatelogString);

				component.WriteLog(logString.ToString(), Actions.ChangeBill);

				//========================
				// Запись изменений в лог
				//========================

				if (account.Number != billNumberTextBox.Text.Trim())
				{
					component.WriteLog(String.Format("@ Change bill number @ BillId={0}, BillNumber={1}", account.Id, number), Actions.ChangeBillNumber);
				}
				if (account.Date != billDatePicker.Value)
				{
					component.WriteLog(String.Format("@ Change bill date @ Date={0}, BillId={1}", billDatePicker.Value.ToString(), account.Id), Actions.ChangeBillDate);
				}
				if (account.Covenantee != null && account.Covenantee.Name != contractor.Name)
				{
					component.WriteLog(String.Format("@ Change bill contractor @ Contractor={0}({1}), BillId={2}", contractor.Id, contractor.Name, account.Id), Actions.ChangeBillContractor);
				}
				if (account.Organization != null && payer != null && account.Organization.Name != payer.Name)
				{
					component.WriteLog(String.Format("@ Change bill payer @ Payer={0}({1}), BillId={2}", payer.Id, payer.Name, account.Id), Actions.ChangeBillPayer);
				}

				//===========================================
				//Сравнение 2ух списков медиапланов
				//==========================================
				if (account.AccountMediaplans.Count != accountMediaplans.Count)
				{
					StringBuilder oldMpsString = new StringBuilder();
					oldMpsString.AppendFormat("@ Change mediaplan bill @ BillId={0}, ", account.Id);
					foreach (AccountMediaPlan acc in accountMediaplans)
					{
						if (acc.MediaPlan != null)
							oldMpsString.AppendFormat("Mediaplan={0}({1}), ", acc.MediaPlan.Id, acc.MediaPlan.Name);
					}



					component.WriteLog(oldMpsString.ToString(), Actions.ChangeMediaPlanBill);
				}

				try
				{
					// If the amount text can't be parsed, no cost change is logged.
					if (account.Price != decimal.Parse(rentAmountTextBox.Text) || account.Price == null)
					{
						component.WriteLog(String.Format("@ Change  bill cost @ Cost={0}, BillId={1}", rentAmountTextBox.Text, account.Id), Actions.ChangeBillCost);
					}
				}
				catch
				{
				}

			}
			//=====================
			//Заполнение данных
			//=====================
			account.Covenantee = contractor;
			account.Organization = payer;
			account.Number = number;
			// An unchecked picker stores no date.
			account.Date = billDatePicker.Checked ? (DateTime?)billDatePicker.Value : null;
			account.AccountMediaplans = accountMediaplans;
			account.Barter = barterCheckBox.Checked;
			account.EditType = autoAmountCheckBox.Checked ? AccountEditType.Auto : AccountEditType.Manual;
			try
			{
				// ValidateData lets empty text through, and it is saved here as null.
				account.Price = decimal.Parse(rentAmountTextBox.Text);
			}
			catch
			{
				account.Price = null;
			}
			try
			{
				account.SpotsCount = int.Parse(rentCountTextBox.Text);

			}
			catch
			{
				account.SpotsCount = null;
			}

			//Процесс сохранения
			if (account.Id == -1)
			{
				// The account is saved first, then unlinked plans and removed services are
				// deleted.
				component.DataAccessor.AddAccount(account);
			}
			else
			{
				component.DataAccessor.UpdateAccount(account);
			}
			foreach (AccountMediaPlan acc in delMediaplans)
			{
				component.DataAccessor.DeleteAccountMediaplan(acc);
			}
			//Save services
			foreach (var service in deletedItems)
			{
				component.DataAccessor.DeleteAccountService(service);
			}

			// Setting DialogResult to OK closes the modal form.
			DialogResult = DialogResult.OK;
		}

		private bool ValidateData()
		{
			// Empty amount or count is accepted; only non-empty text that fails to parse marks an
			// error on its control.
			bool hasErrors = false;
			try
			{
				decimal.Parse(rentAmountTextBox.Text);
			}
			catch
			{
				if (rentAmountTextBox.Text.Trim() != String.Empty)
				{
					eP.SetError(rentAmountTextBox, Resources.Str_InvalidInputValue);
					hasErrors = true;
				}
			}
			try
			{
				int.Parse(rentCountTextBox.Text);
			}
			catch
			{
				if (rentCountTextBox.Text.Trim() != String.Empty)
				{
					eP.SetError(rentCountTextBox, Resources.Str_InvalidInputValue);
					hasErrors = true;
				}
			}
			return !hasErrors;
		}

		private void formBidButton_Click(object sender, EventArgs e)
		{

		}

		private void billNumberTextBox_TextChanged(object sender, EventArgs e)
		{
			// Clears any error mark once the user edits the number.
			eP.SetError(billNumberTextBox, String.Empty);
		}

		private void rentAmountTextBox_TextChanged(object sender, EventArgs e)
		{
			if (isFormLoaded)
				return;

			// Clears the validation error before the guard, so the mark also goes away when the
			// text is set by another handler.
			eP.SetError(rentAmountTextBox, String.Empty);
			if (editing) return;
			editing = true;
			UpdateMiddlePriceEdit();
			editing = false;
		}

		private void rentCountTextBox_TextChanged(object sender, EventArgs e)
		{
			if (isFormLoaded)
				return;


			eP.SetError(rentCountTextBox, String.Empty);
			if (editing) return;
			editing = true;
			UpdateMiddlePriceEdit();
			editing = false;
		}

		/// <summary>
		/// Обновление таблицы с платежами
		/// </summary>
		private void UpdatePaymentsGrid()
		{
			// Reloads payments for the bill's contractor and Id; with no contractor the
			// one-argument overload is called with −1.
			Covenantee covenantee = account.Covenantee;
			if (covenantee != null)
			{
				DataTable table = component.DataAccessor.CreatePaymentsTableView(covenantee.Id, account.Id);
				paymentGrid.DataSource = table;
			}
			else
			{
				paymentGrid.DataSource = component.DataAccessor.CreatePaymentsTableView(-1);
			}

		}

		private void addPaymentBtn_Click(object sender, EventArgs e)
		{
			// Stops here without the payment-editing right.
			if (!component.CheckPermission(RIGHTS.ACC_MP_EDIT_PAYMENTS_LIST, false))
				return;

			using (PaymentForm form = new PaymentForm(component, account.Covenantee))
			{
				// The payment dialog is fixed to this bill's Id, and the grid reloads only if it
				// returns OK.
				form.FixedAccount(account.Id);
				if (form.ShowDialog() == DialogResult.OK)
				{
					UpdatePaymentsGrid();
				}
			}
			BtnsChangeStatus();

		}

		private Payment GetSelectedPayment()
		{
			if (paymentGrid.SelectedRows.Count < 1)
			{
				return null;
			}
			// Reads the Id cell of the selected row and fetches the payment from storage; returns
			// null when no row is selected.
			int selectedPaymentId = (int)paymentGrid.SelectedRows[0].Cells[paymentIdColumn.Name].Value;
			return component.DataAccessor.GetPayment(selectedPaymentId);
		}

		private void changePaymentBtn_Click(object sender, EventArgs e)
		{
			if (!component.CheckPermission(RIGHTS.ACC_MP_EDIT_PAYMENTS_LIST, false))
				return;

			if (GetSelectedPayment() == null)//null - если ничего не выбрано
				return;

			int selectedPaymentId = GetSelectedPayment().Id;

			using (PaymentForm form = new PaymentForm(component, account.Covenantee, selectedPaymentId))
			{
				form.FixedAccount(account.Id);
				if (form.ShowDialog() == DialogResult.OK)
				{
					UpdatePaymentsGrid();
				}
			}
			BtnsChangeStatus();
		}

		private void BtnsChangeStatus()
		{
			// Change and remove need at least one payment row; the add button is not touched here.
			if (paymentGrid.RowCount < 1)
			{
				changePaymentBtn.Enabled = false;
				removePaymentBtn.Enabled = false;
			}
			else
			{
				changePaymentBtn.Enabled = true;
				removePaymentBtn.Enabled = true;
			}
		}

		private void removePaymentBtn_Click(object sender, EventArgs e)
		{
			if (!component.CheckPermission(RIGHTS.ACC_MP_EDIT_PAYMENTS_LIST, false))
				return;

			if (GetSelectedPayment() == null)//null - если ничего не выбрано
				return;

			// Deletion happens only after a Yes. The log entry is built from the deleted payment's
			// own account, contractor and linked plans.
			if (MessageBox.Show(Resources.Str_PaymentRemoveConfirmation, Resources.Str_Confirmation, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) //подтверждение удаления
			{
				Payment payment = GetSelectedPayment();
				component.DataAccessor.DeletePayment(payment);
				//write to log
				var logString = new StringBuilder();
				logString.Append("@ Delete payment ");
				logString.AppendFormat("Contractor={0}({1}), ", payment.Account.Covenantee.Id, payment.Account.Covenantee.Name);
				logString.AppendFormat("Account={0}({1}), ", payment.Account.Id, payment.Account.Number);
				logString.AppendFormat("Order={0}({1}), ", payment.Id, payment.OrderNumber);
				logString.AppendFormat("Date={0}", payment.PaymentDate);

				foreach (var accMp in payment.Account.AccountMediaplans)
				{
					if (accMp.MediaPlan != null)
						logString.AppendFormat("@ Mediaplan={0}({1}), ", accMp.MediaPlan.Id, accMp.MediaPlan.Name);
				}
				component.WriteLog(logString.ToString(), Actions.DeletePayment);

				// The row is removed, and then the grid is reloaded from storage.
				paymentGrid.Rows.Remove(paymentGrid.SelectedRows[0]);
				UpdatePaymentsGrid();
			}
			BtnsChangeStatus();
		}

		private void mediaPlanComboBox_ItemCheck(object sender, ItemCheckEventArgs e)
		{
		}

		private void mediaPlanComboBox_DropDownClosed(object sender, EventArgs e)
		{
			UpdatePrice();
		}

		private void UpdatePrice()
		{
			int count = 0;
			decimal cost = 0;
			// Auto mode sums over the checked plans. Example: plans with 10 spots and Cost 1000
			// and with 5 spots and null Cost give 15 spots and 1,000.00.
			if (autoAmountCheckBox.Checked)
			{
				foreach (var item in mediaPlanComboBox.CheckedItems)
				{
					var i = item as CheckedComboBoxItem;
					if (i == null)
						continue;

					var accMp = i.Item as AccountMediaPlan;
					if (accMp == null)
						continue;

					count += GetSpotsCount(accMp.MediaPlan);
					cost += accMp.MediaPlan.Cost ?? 0;
				}
			}
			else
			{
				// Manual mode shows the stored values again, so anything typed before switching is
				// replaced.
				count = account.SpotsCount ?? 0;
				cost = account.Price ?? 0;
			}

			// Setting these texts raises the TextChanged handlers, which recompute the middle
			// price unless the form is loading.
			rentCountTextBox.Text = count.ToString();
			rentAmountTextBox.Text = cost.ToString("N2");

			createButton.Enabled = mediaPlanComboBox.CheckedItems.Count > 0;
			// With nothing checked the bill can't be created and the fields are reset to zero.
			if (mediaPlanComboBox.CheckedItems.Count == 0)
			{
				ResetAllCostFields();
			}
			else
			{
				UpdateMiddlePriceEdit();
			}
		}

		/// <summary>
		/// Caches spot counts by plan Id for the life of the form, so each plan is counted once
		/// however often the checks change.
		/// </summary>
		private Dictionary<int, int> spotsCount = new Dictionary<int, int>();
		private int GetSpotsCount(MediaPlan mediaPlan)
		{
			if (spotsCount.ContainsKey(mediaPlan.Id))
				return spotsCount[mediaPlan.Id];

			// Same counting as in the constructor: the plan's dates with the end day included,
			// status-dependent last argument.
			int referenceCount = MediaGridView.GetPhonogramsCount(mediaPlan, component, mediaPlan.BeginDate.Date, mediaPlan.EndDate.Date.AddDays(1), mediaPlan.Status < MediaPlanStatus.Reserved ? 0 : 1);
			spotsCount.Add(mediaPlan.Id, referenceCount);
			return referenceCount;
		}
		private void RequestOnAccountBtn_Click(object sender, EventArgs e)
		{
			// A report request needs a saved bill, so a bill with Id −1 only gets a message.
			if (account.Id == -1)
			{
				MessageBox.Show(Resources.Str_InFirstRequestMustSaved);
				return;
			}

			if (!component.CheckPermission(RIGHTS.ACC_MP_GENERATE_BILL_FORM, false)) return;

			// Builds a request-on-account report for this bill Id and shows it in the report view.
			ReportSettings reportsetting = new ReportSettings()
			{
				Component = component,
				ReportType = ReportTypes.RequestOnAccount,
				ReportParams = new RequestOnAccountReportForm(component, account.Id),
				ReportName = string.Empty,
				ShowReportView = true
			};
			ReportHelper.GenerateReport(reportsetting);
		}

		private void midlePricetextBox_TextChanged(object sender, EventArgs e)
		{
			if (isFormLoaded)
				return;

			// The guard keeps rentAmountTextBox_TextChanged from rewriting the middle price while
			// it is the source of the change.
			if (editing) return;
			editing = true;
			try
			{
				decimal middleprice = decimal.Parse(midlePricetextBox.Text);
				// Works backwards from the middle price. Example: count 30 and middle price 50
				// give an amount of 1,500.00. Parse errors are ignored.
				decimal price = decimal.Parse(rentCountTextBox.Text) * middleprice;
				rentAmountTextBox.Text = price.ToString("N2");

			}
			catch { }
			editing = false;
		}

		private void paymentGrid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			// Passes null sender and args, which changePaymentBtn_Click does not read.
			changePaymentBtn_Click(null, null);
		}

		private void organizationComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// Добавление доп. услуги
		/// </summary>
		private void addServiceButton_Click(object sender, EventArgs e)
		{
			AccountService aService = new AccountService();
			aService.Account = account;
			// The new service is linked to this bill and added to the in-memory list only if the
			// editor is not cancelled.
			BillServiceEditor editor = new BillServiceEditor(aService);
			if (DialogResult.Cancel == editor.ShowDialog())
			{
				return;
			}
			account.AdditionServices.Add(aService);
			accountServiceSource.ResetBindings(false);
		}

		/// <summary>
		/// Редактирование доп. услуги
		/// </summary>
		private void editServiceButton_Click(object sender, EventArgs e)
		{
			AccountService aService = GetSelectedItem();
			if (aService == null) return;
			BillServiceEditor editor = new BillServiceEditor(aService);
			if (DialogResult.Cancel == editor.ShowDialog())
			{
				return;
			}
			// The service object is edited in place, so only the grid needs refreshing.
			accountServiceSource.ResetBindings(false);
		}

		/// <summary>
		/// Удаление доп. услуги
		/// </summary>
		private void removeServiceButton_Click(object sender, EventArgs e)
		{
			AccountService aService = GetSelectedItem();
			if (aService == null) return;

			// Removal stays in memory; the service is deleted from storage only when the bill is
			// saved.
			account.AdditionServices.Remove(aService);
			deletedItems.Add(aService);
			accountServiceSource.ResetBindings(false);
		}

		private AccountService GetSelectedItem()
		{
			if (accountServicesDataGridView.SelectedRows.Count == 0)
				return null;

			// With MultiSelect off, at most one row is selected; its bound object is the
			// AccountService.
			return (AccountService)accountServicesDataGridView.SelectedRows[0].DataBoundItem;
		}

		private void OnAccountServiceSelectionChanged(object sender, EventArgs e)
		{
			AccountService aService = GetSelectedItem();
			// Edit and remove are available only while a service row is selected.
			editServiceButton.Enabled = aService != null;
			removeServiceButton.Enabled = aService != null;
		}

		/// <summary>
		/// Переключение режима задания цены
		/// </summary>
		private void OnAmountTypeChanged(object sender, EventArgs e)
		{
			// The read-only state is set first, then the values are recomputed for the new mode.
			AutoAmountCheckControlUpdate();
			UpdatePrice();
		}

		private void AutoAmountCheckControlUpdate()
		{
			bool autoMode = autoAmountCheckBox.Checked;
			// Параметры рассчитываемые автоматически
			rentAmountTextBox.ReadOnly = autoMode;
			rentCountTextBox.ReadOnly = autoMode;
			midlePricetextBox.ReadOnly = autoMode;
		}


	}
}

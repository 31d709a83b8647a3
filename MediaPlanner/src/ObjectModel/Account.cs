/*
 * Business entities for a settlement account, its links to media plans and its additional
 * services. Account holds dates, sums, counterparties and two lists, and can total its payments
 * through the database accessor. AccountMediaPlan joins one account to one media plan, and
 * AccountService holds a named, priced service that belongs to an account.
 */
using System;
using System.Collections.Generic;
using NetHelpers;
using System.ComponentModel;

using MediaPlanner.DataAccess;

namespace MediaPlanner.ObjectModel
{
	//Расчетный счет
	public class Account : BusinessEntity
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Account"/> class.
		/// </summary>
		public Account()
			: base()
		{
		}

		/// <summary>
		/// Used for rows that already have an id; the parameterless constructor leaves the entity
		/// new.
		/// </summary>
		public Account(int id)
			: base(id)
		{
		}

		public Nullable<DateTime> Date
		{
			get { return date; }
			set { date = value; }
		}
		/// <summary>
		/// Read-only mirror of Price; it is null when Price is unset.
		/// </summary>
		public Nullable<decimal> Sum
		{
			get 
			{
				try
				{
					return price;
				}
				catch { return null; }
			}
		}
		public Nullable<decimal> Price
		{
			get { return price; }
			set { price = value; }
		}
		public Nullable<int> SpotsCount
		{
			get { return spotsCount; }
			set { spotsCount = value; }
		}
		public string Number
		{
            get { return number; }
            set { number = value; }
		}
		public bool Barter
		{
			get { return barter; }
			set { barter = value; }
		}
		public Covenantee Covenantee
		{
			get { return covenantee; }
			set { covenantee = value; }
		}
		public Organization Organization
		{
			get { return organization; }
			set { organization = value; }
		}
		public List<AccountMediaPlan> AccountMediaplans
		{
			get { return accountMediaplans; }
			set { accountMediaplans = value; }
		}
		/// <summary>
		/// Both lists start empty rather than null, though their setters accept any value.
		/// </summary>
		private List<AccountMediaPlan> accountMediaplans = new List<AccountMediaPlan>();

		/// <summary>
		/// Queries the payments anew on each call and adds their Price values; the result is 0 when
		/// there are none.
		/// </summary>
		public decimal PaymentsSum(MediaPlanDBAccessor db)
		{
			decimal sum = 0;
			var payments = db.GetPayments(this);
			foreach (Payment pay in payments)
				sum += pay.Price;
			return sum;
		}

		public List<AccountService> AdditionServices
		{
			get { return additionServices; }
			set { additionServices = value; }
		}
		private List<AccountService> additionServices = new List<AccountService>();

		public AccountEditType EditType { get { return editType; } set { editType = value; } }
		/// <summary>
		/// New accounts start in Auto edit mode.
		/// </summary>
		private AccountEditType editType = AccountEditType.Auto;

		private DateTime? date;
		private decimal? price;
		private int? spotsCount;
		private string number;
		private bool barter;
		private Covenantee covenantee;
		private Organization organization;
	}

	//Media plan
	public class AccountMediaPlan : BusinessEntity
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="AccountMediaPlan"/> class.
		/// </summary>
		public AccountMediaPlan()
			: base()
		{
		}

		/// <summary>
		/// Chains to the parameterless constructor, so a new link starts with Id -1 and counts as
		/// new.
		/// </summary>
		public AccountMediaPlan(Account account, MediaPlan mediaPlan)
			: this()
		{
			this.account = account;
			this.mediaPlan = mediaPlan;
		}

		public AccountMediaPlan(int id) : base(id) { }

		public MediaPlan MediaPlan
		{
			get { return mediaPlan; }
			set { mediaPlan = value; }
		}
		public Account Account
		{
			get { return account; }
			set { account = value; }
		}

		private Account account;
		private MediaPlan mediaPlan;
	}

	//Класс Дополнительной услуги
	public class AccountService : BusinessEntity
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="AccountService"/> class.
		/// </summary>
		public AccountService()
			: base()
		{
		}

		public AccountService(int id)
			: base(id)
		{
		}

		/// <summary>
		/// Hidden from property browsers, so editing a service does not expose its owning account.
		/// </summary>
		[Browsable(false)]
		public Account Account
		{
			get { return account; }
			set { account = value; }
		}
		public string ServiceName
		{
			get { return serviceName; }
			set { serviceName = value; }
		}
		public Nullable<decimal> ServiceCost
		{
			get { return serviceCost; }
			set { serviceCost = value; }
		}

		private Account account;
		private string serviceName;
		private Nullable<decimal> serviceCost;
	}
}

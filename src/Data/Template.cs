/*
 * Maps a Template row that belongs to a Hall and owns lists of TemplatePayment and
 * TemplatePrizeMoney rows. The two child collections are EntitySets whose attach and detach
 * callbacks set or clear each child's Template property, so adding or removing a child also fixes
 * its TemplateID. The Hall setter updates only HallID and touches no collection on the Hall.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq.Expressions;
namespace PoolTournament2.Data
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name="Template")]
	public class Template
	{
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="id", AutoSync=AutoSync.OnInsert, IsPrimaryKey=true, IsDbGenerated=true)]
		public long ID;
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="name", CanBeNull=false)]
		public string Name;
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="hallid", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public long HallID;
		private EntitySet<TemplatePayment> _templatepayments;
		private EntitySet<TemplatePrizeMoney> _templateprizemoneys;
		private EntityRef<PoolTournament2.Data.Hall> _hall;
		public Template()
		{
			// Wires the callbacks that run whenever a child is added to or removed from each set.
			this._templatepayments = new EntitySet<TemplatePayment>(new Action<TemplatePayment>(this.attach_templatepayments), new Action<TemplatePayment>(this.detach_templatepayments));
			this._templateprizemoneys = new EntitySet<TemplatePrizeMoney>(new Action<TemplatePrizeMoney>(this.attach_templateprizemoneys), new Action<TemplatePrizeMoney>(this.detach_templateprizemoneys));
			this._hall = default(EntityRef<PoolTournament2.Data.Hall>);
		}
		~Template()
		{
			this._templatepayments = null;
			this._templateprizemoneys = null;
		}
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Hall_Template", Storage="_hall", ThisKey="HallID", OtherKey="ID", IsForeignKey=true)]
		public Hall Hall
		{
			get
			{
				return this._hall.Entity;
			}
			set
			{
				Hall previousValue = this._hall.Entity;
				if (((previousValue != value) 
							|| (this._hall.HasLoadedOrAssignedValue == false)))
				{
					if ((previousValue != null))
					{
						this._hall.Entity = null;
					}
					this._hall.Entity = value;
					if ((value != null))
					{
						this.HallID = value.ID;
					}
					else
					{
						// HallID is non-null, so clearing the hall stores 0.
						this.HallID = default(long);
					}
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Template_TemplatePrizeMoney", Storage="_templateprizemoneys", ThisKey="ID", OtherKey="TemplateID")]
		public EntitySet<TemplatePrizeMoney> TemplatePrizeMoneys
		{
			get
			{
				return this._templateprizemoneys;
			}
			set
			{
				// Assign replaces the set's contents, so removed and added children run the detach
				// and attach callbacks.
				this._templateprizemoneys.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Template_TemplatePayment", Storage="_templatepayments", ThisKey="ID", OtherKey="TemplateID")]
		public EntitySet<TemplatePayment> TemplatePayments
		{
			get
			{
				return this._templatepayments;
			}
			set
			{
				this._templatepayments.Assign(value);
			}
		}
		/// <summary>
		/// Setting Template runs TemplatePayment's setter, which copies this template's ID into the
		/// payment's TemplateID.
		/// </summary>
		private void attach_templatepayments(TemplatePayment entity)
		{
			entity.Template = this;
		}
		/// <summary>
		/// Clearing Template sets the payment's TemplateID to 0.
		/// </summary>
		private void detach_templatepayments(TemplatePayment entity)
		{
			entity.Template = null;
		}
		private void attach_templateprizemoneys(TemplatePrizeMoney entity)
		{
			entity.Template = this;
		}
		private void detach_templateprizemoneys(TemplatePrizeMoney entity)
		{
			entity.Template = null;
		}
	}
}

/*
 * Maps a TemplatePayment row, a named integer amount owned by one Template. Its Template setter
 * keeps TemplateID and the template's TemplatePayments set in step, removing the payment from the
 * old set before adding it to the new one; the template's attach and detach callbacks lead back
 * into this setter.
 */
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq.Expressions;
namespace PoolTournament2.Data
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name="TemplatePayment")]
	public class TemplatePayment
	{
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="id", AutoSync=AutoSync.OnInsert, IsPrimaryKey=true, IsDbGenerated=true)]
		public long ID;
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="templateid", CanBeNull=false)]
		public long TemplateID;
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="name", CanBeNull=false)]
		public string Name;
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="amount", CanBeNull=false)]
		public int Amount;
		private EntityRef<Template> _template;
		public TemplatePayment()
		{
			this._template = default(EntityRef<Template>);
		}
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Template_TemplatePayment", Storage="_template", ThisKey="TemplateID", OtherKey="ID", IsForeignKey=true)]
		public Template Template
		{
			get
			{
				return this._template.Entity;
			}
			set
			{
				Template previousValue = this._template.Entity;
				if (((previousValue != value) 
							|| (this._template.HasLoadedOrAssignedValue == false)))
				{
					if ((previousValue != null))
					{
						this._template.Entity = null;
						// The reference is already null here, so when detach sets Template to null
						// the setter sees no change and returns.
						previousValue.TemplatePayments.Remove(this);
					}
					this._template.Entity = value;
					if ((value != null))
					{
						value.TemplatePayments.Add(this);
						this.TemplateID = value.ID;
					}
					else
					{
						// Non-null key column, so a payment with no template holds 0.
						this.TemplateID = default(long);
					}
				}
			}
		}
	}
}

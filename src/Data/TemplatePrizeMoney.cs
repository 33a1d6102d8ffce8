/*
 * Maps a TemplatePrizeMoney row, one named entry of a template with a double Value, an optional
 * Place and several flags. Its Template setter mirrors the one on TemplatePayment: it keeps
 * TemplateID in step with the referenced Template and moves this row between the templates'
 * TemplatePrizeMoneys sets. Template's attach and detach callbacks call back into this setter, and
 * clearing the reference first lets those calls find no change and stop.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq.Expressions;
namespace PoolTournament2.Data
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name="TemplatePrizeMoney")]
	public class TemplatePrizeMoney
	{
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="id", AutoSync=AutoSync.OnInsert, IsPrimaryKey=true, IsDbGenerated=true)]
		public long ID;
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="templateid", CanBeNull=false)]
		public long TemplateID;
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="name", CanBeNull=false)]
		public string Name;
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="substractabsolute", CanBeNull=false)]
		public bool SubstractAbsolute;
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="prize", CanBeNull=false)]
		public bool Prize;
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="value", CanBeNull=false)]
		public double Value;
		/// <summary>
		/// Nullable column; the entry need not be tied to a place.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="place", CanBeNull=true)]
		public System.Nullable<int> Place;
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="isjackpot", CanBeNull=false)]
		public bool IsJackpot;
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="staysinclub", CanBeNull=false)]
		public bool StaysInClub;
		private EntityRef<Template> _template;
		public TemplatePrizeMoney()
		{
			this._template = default(EntityRef<Template>);
		}
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Template_TemplatePrizeMoney", Storage="_template", ThisKey="TemplateID", OtherKey="ID", IsForeignKey=true)]
		public Template Template
		{
			get
			{
				return this._template.Entity;
			}
			set
			{
				Template previousValue = this._template.Entity;
				// The HasLoadedOrAssignedValue test lets the first assignment through even when it
				// matches the current value, so a new entry's TemplateID is always written once.
				if (((previousValue != value) 
							|| (this._template.HasLoadedOrAssignedValue == false)))
				{
					if ((previousValue != null))
					{
						this._template.Entity = null;
						previousValue.TemplatePrizeMoneys.Remove(this);
					}
					this._template.Entity = value;
					if ((value != null))
					{
						// Added before TemplateID is set, so during attach the ID still holds its
						// old value.
						value.TemplatePrizeMoneys.Add(this);
						this.TemplateID = value.ID;
					}
					else
					{
						// TemplateID is non-null, so an entry without a template keeps 0.
						this.TemplateID = default(long);
					}
				}
			}
		}
	}
}

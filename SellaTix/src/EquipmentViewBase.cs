/*
 * Item view for EquipmentViewModel that mirrors the model's Buffs collection as child buff views.
 * When _BindBuffs is set, Bind connects a view collection to the Buffs property. New views are
 * made through CreateBuffsView, added views are tracked in _BuffsList, and removed views leave the
 * list and have their GameObject destroyed. An assigned _BuffsContainer becomes the views' parent,
 * and _BuffsSceneFirst makes Bind call ViewFirst on the collection.
 */
using System;
using System.Collections.Generic;
using UnityEngine;



    [DiagramInfo("DungeonCrawler")]
    public abstract class EquipmentViewBase : ItemViewBase
    {
         [UnityEngine.HideInInspector]
         [UFToggleGroup(@"Buffs")]
         public bool _BindBuffs;
         
         /// <summary>
         /// When true, Bind calls ViewFirst on the buff collection.
         /// </summary>
         [UFGroup(@"Buffs")]
         [UnityEngine.HideInInspector]
         public bool _BuffsSceneFirst;
         [UnityEngine.HideInInspector]
         [UFGroup(@"Buffs")]
         public Transform _BuffsContainer;
         /// <summary>
         /// Holds the buff views the collection has added; BuffsAdded and BuffsRemoved keep it in
         /// step with the Buffs property.
         /// </summary>
         [UnityEngine.HideInInspector]
         public List<BuffViewBase> _BuffsList;




		public override Type ViewModelType
        {
			get { return typeof(EquipmentViewModel);}
        }
		public override bool IsMultiInstance
        {
			get { return true;}
        }
      
		public EquipmentViewModel Equipment
        {
            get { return (EquipmentViewModel)ViewModelObject; }
            set { ViewModelObject = value; }
        }
      
		public virtual void BuffsAdded (BuffViewBase buff)
        {
            // _BuffsList must be non-null here, and nothing filters duplicates, so a view added
            // twice is listed twice.
            _BuffsList.Add(buff);
        }
		public virtual void BuffsRemoved (BuffViewBase buff)
        {
            // The view leaves the list before its GameObject is destroyed; a null buff makes
            // buff.gameObject throw.
            _BuffsList.Remove(buff);
            Destroy(buff.gameObject);
        }
		public virtual ViewBase CreateBuffsView (BuffViewModel buff)
        {
            return InstantiateView(buff);
        }
      
		public override void Bind()
        {
			base.Bind();
			if(_BindBuffs)
			{
				var collection = ViewBindings.BindToViewCollection<BuffViewModel>(this, () => Equipment._BuffsProperty, false);
				// Each handler adapts the untyped collection callback to a typed virtual method,
				// so subclasses can override BuffsAdded, BuffsRemoved or CreateBuffsView.
				collection.SetAddHandler(item => BuffsAdded(item as BuffViewBase));
                collection.SetRemoveHandler(item => BuffsRemoved(item as BuffViewBase));
                collection.SetCreateHandler(viewModel => CreateBuffsView(viewModel as BuffViewModel));
                // With no container assigned, the collection's parent is left unset.
                if (_BuffsContainer == null)
                {
                }
                else collection.SetParent(_BuffsContainer);
                if (_BuffsSceneFirst) collection.ViewFirst();

			}
        }
		public override ViewModel CreateModel()
        {
			return RequestViewModel(GameManager.Container.Resolve<EquipmentController>(null, false));


        }
         protected override void InitializeViewModel(ViewModel viewModel)
        {
            base.InitializeViewModel(viewModel);

        }
    }

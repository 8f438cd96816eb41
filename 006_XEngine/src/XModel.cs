/*
 * XModel loads the content asset named by Asset into model when Load is called. XResourceGroup
 * collects components and loads each one, in the order added, through the engine's shared
 * ContentManager.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace XEngine
{
    public class XModel : XComponent
    {
        public string Asset;
        public Model model;

        public XModel(XMain X, string Asset) : base(X)
        {
            this.Asset = Asset;
        }
        public override void Load(ContentManager Content)
        {
            // model stays null until this runs. ContentManager.Load throws if the asset cannot be
            // found.
            model = Content.Load<Model>(Asset);
        }
    }

    public class XResourceGroup : XComponent
    {
        List<XComponent> Resources = new List<XComponent>();

        public XResourceGroup(XMain X) : base(X)
        {
        }
        public void AddComponent(XComponent Component)
        {
            Resources.Add(Component);
        }
        public void Load()
        {
            foreach (XComponent component in Resources)
                component.Load(X.Content);
        }
    }
}

/*
 * Builds a fixed set of dimensions, each the base number in its name multiplied by the shared
 * App.gScale factor. The products are computed once in the constructor, so an instance keeps the
 * factor that was in effect when it was created.
 */
namespace artificialintelligence.Models
{
    public class ModelSizes
    {
        /// <summary>
        /// Each value starts as its named number times App.gScale, but the public setter lets
        /// callers replace it after construction.
        /// </summary>
        public double Size8 { get; set; }
        public double Size10 { get; set; }
        public double Size12 { get; set; }
        public double Size13 { get; set; }
        public double Size14 { get; set; }
        public double Size16 { get; set; }
        public double Size18 { get; set; }
        public double Size20 { get; set; }
        public double Size24 { get; set; }
        public double Size28 { get; set; }
        public double Size30 { get; set; }
        public double Size32 { get; set; }
        public double Size40 { get; set; }
        public double Size48 { get; set; }
        public double Size60 { get; set; }
        public double Size64 { get; set; }
        public double Size70 { get; set; }
        public double Size80 { get; set; }
        public double Size90 { get; set; }
        public double Size100 { get; set; }
        public double Size120 { get; set; }
        public double Size124 { get; set; }
        public double Size140 { get; set; }
        public double Size160 { get; set; }
        public double Size180 { get; set; }
        public double Size200 { get; set; }
        public double Size240 { get; set; }
        public double Size300 { get; set; }
        /// <summary>
        /// Reads App.gScale only here, so a later change to that factor leaves existing instances
        /// unchanged and a new instance is needed to pick it up. For example, with a factor of 1.5,
        /// Size8 is 12 and Size300 is 450. With a factor of 0, every size is 0.
        /// </summary>
        public ModelSizes()
        {
            Size8 = 8 * App.gScale;
            Size10 = 10 * App.gScale;
            Size12 = 12 * App.gScale;
            Size13 = 13 * App.gScale;
            Size14 = 14 * App.gScale;
            Size16 = 16 * App.gScale;
            Size18 = 18 * App.gScale;
            Size20 = 20 * App.gScale;
            Size24 = 24 * App.gScale;
            Size28 = 28 * App.gScale;
            Size30 = 30 * App.gScale;
            Size32 = 32 * App.gScale;
            Size40 = 40 * App.gScale;
            Size48 = 48 * App.gScale;
            Size60 = 60 * App.gScale;
            Size64 = 64 * App.gScale;
            Size70 = 70 * App.gScale;
            Size80 = 80 * App.gScale;
            Size90 = 90 * App.gScale;
            Size100 = 100 * App.gScale;
            Size120 = 120 * App.gScale;
            Size124 = 124 * App.gScale;
            Size140 = 140 * App.gScale;
            Size160 = 160 * App.gScale;
            Size180 = 180 * App.gScale;
            Size200 = 200 * App.gScale;
            Size240 = 240 * App.gScale;
            Size300 = 300 * App.gScale;
        }
    }
}

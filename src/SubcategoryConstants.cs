using System.Collections;

namespace DalroVia
{
    /// <summary>
    /// The groups by which the Quotation window lays out its sizing panels when a sub-category is
    /// chosen (lstSubCategory_SelectionChanged). Groups Five and Eight hold category ids; every other
    /// group holds sizing-condition group ids (the sub-category's SizingConditionGroupID). Category 1
    /// sizes with groups 1, 7, 8 and 9, category 3 with 2, 12 and 13, category 4 with 3, 4, 5 and 15,
    /// and category 5 with 6, 10, 11 and 14.
    /// </summary>
    public class SubcategoryConstants
    {
        /// <summary>No condenser, filter grade, dew point or purge: the high-pressure dryers.</summary>
        public ArrayList alSubCategoryConstantsGroupOne = new ArrayList { 7 };

        /// <summary>Air-cooled condenser, rated at 38 °F and 50 °F: category 1.</summary>
        public ArrayList alSubCategoryConstantsGroupTwo = new ArrayList { 1 };

        /// <summary>Filters: 3, 4 and 15 take a filter grade, 5 takes none.</summary>
        public ArrayList alSubCategoryConstantsGroupThree = new ArrayList { 3, 4, 5, 15 };

        /// <summary>Rated at 45 °F (sub-category 78 at 50 °F), no condenser choice: the dryers for
        /// inlet temperatures up to 200 °F.</summary>
        public ArrayList alSubCategoryConstantsGroupFour = new ArrayList { 14 };

        /// <summary>Category ids with no rating, condenser, pressure drop, dew point or purge: filters.</summary>
        public ArrayList alSubCategoryConstantsGroupFive = new ArrayList { 4 };

        /// <summary>Water-cooled condenser first, rated at 38 °F and 50 °F.</summary>
        public ArrayList alSubCategoryConstantsGroupSix = new ArrayList { 8, 10 };

        /// <summary>Desiccant dryers: 2 and 12 with purge, 13 without.</summary>
        public ArrayList alSubCategoryConstantsGroupSeven = new ArrayList { 2, 12, 13 };

        /// <summary>Category ids that choose a dew point in place of a rating: desiccant dryers.</summary>
        public ArrayList alSubCategoryConstantsGroupEight = new ArrayList { 3 };

        /// <summary>Rated at 50 °F only, no condenser choice.</summary>
        public ArrayList alSubCategoryConstantsGroupNine = new ArrayList { 9, 11 };

        /// <summary>Air-cooled condenser, rated at 38 °F and 50 °F: category 5.</summary>
        public ArrayList alSubCategoryConstantsGroupTen = new ArrayList { 6 };

        /// <summary>A note in place of every sizing panel. Each group the code names shows a
        /// pressure drop or a purge, so none is here.</summary>
        public ArrayList alSubCategoryConstantsGroupEleven = new ArrayList();
    }
}

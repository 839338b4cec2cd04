-- The product database of MELRONIXPro: the tables and columns that the business layer
-- (lib/BLL_MELRONIXClient) and the synchronizer read. The database itself is downloaded by the
-- synchronizer into Data\DB\MELRONIX.mdb; this script makes an empty one (see README.md).

-- Product categories (CatId 1 refrigerated dryers, 3 desiccant dryers, 4 filters, 5 and 6 others).
CREATE TABLE Category (
    CatId INTEGER PRIMARY KEY,
    CategoryName VARCHAR(255)
);

-- Sub-categories of a category; SizingConditionGroupID picks the sizing inputs and the rating data.
CREATE TABLE SubCategory (
    SubCatId INTEGER PRIMARY KEY,
    CatId INTEGER,
    SubCategoryName VARCHAR(255),
    SizingConditionGroupID INTEGER
);

-- Models. RatedFlow (SCFM) and RatedPressureDrop (psi) are the ratings at the standard conditions
-- that CapacityCorrection corrects; DesiccantBedArea (sq ft) is set for desiccant dryers only.
CREATE TABLE Product (
    ProdID INTEGER PRIMARY KEY,
    SubCatId INTEGER,
    ProductName VARCHAR(255),
    ImagePath VARCHAR(255),
    RatedFlow DOUBLE,
    RatedPressureDrop DOUBLE,
    DesiccantBedArea DOUBLE
);

-- Specification rows of a model, in SpecId order. CondensorId 0 applies to every model; 1 to the
-- air-cooled and 2 to the water-cooled condenser. The row named "Base Price" holds the price (a
-- number or "Con. Fac."); UnitName "TEXT" means no unit; StandardFeatureFlag 'Y' marks a standard
-- feature.
CREATE TABLE Specification (
    SpecId INTEGER PRIMARY KEY,
    ProdID INTEGER,
    CondensorId INTEGER,
    SpecificationName VARCHAR(255),
    SpecValue VARCHAR(255),
    UnitName VARCHAR(50),
    StandardFeatureFlag VARCHAR(1)
);

-- Option types (1 Condenser, 10 Dew Point, 12 Replacement Element, ...).
CREATE TABLE OptionalEquipmentType (
    OptionalEquipmentTypeID INTEGER PRIMARY KEY,
    OptionalEquipmentType VARCHAR(255)
);

-- The options of a model. Price is text (a number or "Con. Fac."); StandardOptionalEquipment 'Y'
-- preselects the option.
CREATE TABLE OptionalEquipment (
    ProdID INTEGER,
    OEID INTEGER,
    OptionalEquipmentTypeID INTEGER,
    OptionalEquipmentName VARCHAR(255),
    Price VARCHAR(50),
    StandardOptionalEquipment VARCHAR(1),
    CONSTRAINT PK_OptionalEquipment PRIMARY KEY (ProdID, OEID)
);

-- Inclusive/exclusive groups of a model's options: choosing an option with Flag "Yes" selects the
-- other options of its InclusiveExclusive group, with Flag "No" it deselects them.
CREATE TABLE OptionalEquipmentIncExl (
    ProdID INTEGER,
    OEId INTEGER,
    InclusiveExclusive INTEGER,
    Flag VARCHAR(3)
);

-- The sizing inputs shown for a category and sizing group, in SizingConditionID order.
-- CondensorId 0 shows the input with either condenser, 1 or 2 with that condenser only.
CREATE TABLE SizingCondition (
    SizingConditionID INTEGER PRIMARY KEY,
    CatId INTEGER,
    SizingConditionGroupID INTEGER,
    CondensorId INTEGER,
    SizingConditionName VARCHAR(255),
    UnitName VARCHAR(50)
);

-- Capacity correction curves of a sizing group. ConditionName is Pressure (psig), InletTemp (F),
-- AmbientTemp (F), DewPoint (1 = -40 F, 2 = -80 F, 3 = -100 F) or Condensor (1 air, 2 water);
-- the factor between two ConditionValue points is interpolated, and a condition without rows
-- leaves the capacity as rated.
CREATE TABLE CapacityCorrection (
    SizingConditionGroupID INTEGER,
    ConditionName VARCHAR(50),
    ConditionValue DOUBLE,
    Factor DOUBLE
);

-- The date of the last database update that was applied.
CREATE TABLE UpdateInfo (
    LastUpdateDate DATETIME
);

-- The site's database, its user and its tables; run by site.sh as the database's root.
CREATE DATABASE IF NOT EXISTS productmaster;
CREATE USER IF NOT EXISTS 'productadmin'@'127.0.0.1' IDENTIFIED BY 'productadmin';
GRANT ALL ON productmaster.* TO 'productadmin'@'127.0.0.1';
USE productmaster;

CREATE TABLE IF NOT EXISTS ProductMaster (
  ProductId INT AUTO_INCREMENT PRIMARY KEY,
  ParentID INT NOT NULL DEFAULT 0,
  Product VARCHAR(200) NOT NULL,
  ProductCode VARCHAR(100) NOT NULL,
  IsFastMovers TINYINT(1) NOT NULL,
  HasChild TINYINT(1) NOT NULL,
  HasSize TINYINT(1) NOT NULL,
  Description TEXT NOT NULL,
  Uses TEXT NOT NULL,
  Features TEXT NOT NULL,
  OptionalFeatures TEXT NOT NULL,
  ProductMainImage VARCHAR(255) NOT NULL
);

-- ProductID 0 holds the rows of a product that is not saved yet.
CREATE TABLE IF NOT EXISTS ProductFeatureMaster (
  ProductFeaturesID INT AUTO_INCREMENT PRIMARY KEY,
  ProductID INT NOT NULL,
  IsOptional TINYINT(1) NOT NULL,
  ImagePath VARCHAR(255) NOT NULL,
  Description TEXT NOT NULL,
  SortOrder INT NOT NULL
);

-- A size row is keyed by its own ProductID; MasterProductID is the product it belongs to.
CREATE TABLE IF NOT EXISTS ProductHasSizes (
  ProductID INT AUTO_INCREMENT PRIMARY KEY,
  MasterProductID INT NOT NULL,
  Product VARCHAR(200) NOT NULL,
  ProductCode VARCHAR(100) NOT NULL,
  Size VARCHAR(100) NOT NULL,
  Guage INT NOT NULL,
  PackQty INT NOT NULL,
  Feature TEXT NOT NULL,
  UsedForImage VARCHAR(255) NOT NULL,
  UsedForText TEXT NOT NULL,
  SortOrder INT NOT NULL
);

-- The schema and catalogue that Database.cs reads. The build makes mtr.db from this file.
create table truckdriver (truckcolor TEXT, drivername TEXT);
create table racesession (sessionid TEXT, racetype TEXT, currentracenumber INTEGER, numberofraces INTEGER);
create table trucksessiondata (sessionid TEXT, color TEXT, playertype TEXT, drivername TEXT, currentmoney INTEGER, totalearnings INTEGER, nitrorefills3L INTEGER, nitrorefills6L INTEGER, nitrorefills9L INTEGER);
create table trucksessionupgradedata (color TEXT, itemid INTEGER, sessionid TEXT, upgradestatus TEXT);
create table raceresult (color TEXT, sessionid TEXT, sessionracenumber INTEGER, lapprogresstotalscore INTEGER, position INTEGER, money INTEGER, bestlaptimemilliseconds INTEGER);
create table truckupgradeitem (itemid INTEGER, category TEXT, categorytier TEXT, name TEXT, cost INTEGER, effectdescription TEXT, effect1property TEXT, effect1value INTEGER, effect2property TEXT, effect2value INTEGER);

insert into truckdriver (truckcolor, drivername) values
('black', 'Max Diesel'), ('blue', 'Sandy Dunes'), ('green', 'Rex Crusher'), ('lightblue', 'Skye Bounce'), ('orange', 'Rusty Axle'),
('red', 'Blaze Torque'), ('silver', 'Chrome Carter'), ('white', 'Frosty Miles'), ('yellow', 'Buzz Clutch');

insert into truckupgradeitem (itemid, category, categorytier, name, cost, effectdescription, effect1property, effect1value, effect2property, effect2value) values
(1, 'engine', 'performance1', 'Turbo Stage 1', 500, 'Top speed +10', 'TopSpeed', 10, '', 0),
(2, 'engine', 'performance1', 'Turbo Stage 2', 1000, 'Top speed +20', 'TopSpeed', 20, '', 0),
(3, 'engine', 'performance1', 'Turbo Stage 3', 1800, 'Top speed +30', 'TopSpeed', 30, '', 0),
(4, 'engine', 'performance1', 'Turbo Stage 4', 2800, 'Top speed +40', 'TopSpeed', 40, '', 0),
(5, 'engine', 'performance2', 'Cold Air Intake 1', 400, 'Acceleration +1', 'Acceleration', 1, '', 0),
(6, 'engine', 'performance2', 'Cold Air Intake 2', 800, 'Acceleration +2', 'Acceleration', 2, '', 0),
(7, 'engine', 'performance2', 'Cold Air Intake 3', 1400, 'Acceleration +3', 'Acceleration', 3, '', 0),
(8, 'engine', 'performance2', 'Cold Air Intake 4', 2200, 'Acceleration +4', 'Acceleration', 4, '', 0),
(9, 'engine', 'performance3', 'Engine Rebuild 1', 1500, 'Top speed +15, acceleration +1', 'TopSpeed', 15, 'Acceleration', 1),
(10, 'engine', 'performance3', 'Engine Rebuild 2', 2500, 'Top speed +30, acceleration +2', 'TopSpeed', 30, 'Acceleration', 2),
(11, 'engine', 'performance3', 'Engine Rebuild 3', 3500, 'Top speed +45, acceleration +3', 'TopSpeed', 45, 'Acceleration', 3),
(12, 'engine', 'performance3', 'Engine Rebuild 4', 4800, 'Top speed +60, acceleration +4', 'TopSpeed', 60, 'Acceleration', 4),
(13, 'aerodynamics', 'aero1', 'Rear Spoiler', 600, 'Top speed +5, grip +5', 'TopSpeed', 5, 'Grip', 5),
(14, 'aerodynamics', 'aero1', 'Front Air Dam', 1200, 'Top speed +10, grip +10', 'TopSpeed', 10, 'Grip', 10),
(15, 'aerodynamics', 'aero1', 'Full Aero Kit', 2400, 'Top speed +15, grip +15', 'TopSpeed', 15, 'Grip', 15),
(16, 'protective', 'armour1', 'Bull Bar Mk1', 300, 'Crash damage -5%', 'Armour', 5, '', 0),
(17, 'protective', 'armour1', 'Skid Plate Mk1', 550, 'Crash damage -10%', 'Armour', 10, '', 0),
(18, 'protective', 'armour1', 'Roll Cage Mk1', 800, 'Crash damage -15%', 'Armour', 15, '', 0),
(19, 'protective', 'armour1', 'Side Armour Mk1', 1050, 'Crash damage -20%', 'Armour', 20, '', 0),
(20, 'protective', 'armour2', 'Bull Bar Mk2', 1300, 'Crash damage -25%', 'Armour', 25, '', 0),
(21, 'protective', 'armour2', 'Skid Plate Mk2', 1550, 'Crash damage -30%', 'Armour', 30, '', 0),
(22, 'protective', 'armour2', 'Roll Cage Mk2', 1800, 'Crash damage -35%', 'Armour', 35, '', 0),
(23, 'protective', 'armour2', 'Side Armour Mk2', 2050, 'Crash damage -40%', 'Armour', 40, '', 0),
(24, 'protective', 'armour3', 'Bull Bar Mk3', 2300, 'Crash damage -45%', 'Armour', 45, '', 0),
(25, 'protective', 'armour3', 'Skid Plate Mk3', 2550, 'Crash damage -50%', 'Armour', 50, '', 0),
(26, 'protective', 'armour3', 'Roll Cage Mk3', 2800, 'Crash damage -55%', 'Armour', 55, '', 0),
(27, 'protective', 'armour3', 'Side Armour Mk3', 3050, 'Crash damage -60%', 'Armour', 60, '', 0),
(28, 'tyres', 'grip1', 'Mud Tyres 1', 350, 'Grip +5', 'Grip', 5, '', 0),
(29, 'tyres', 'grip1', 'Mud Tyres 2', 650, 'Grip +10', 'Grip', 10, '', 0),
(30, 'tyres', 'grip1', 'Mud Tyres 3', 950, 'Grip +15', 'Grip', 15, '', 0),
(31, 'tyres', 'grip1', 'Mud Tyres 4', 1250, 'Grip +20', 'Grip', 20, '', 0),
(32, 'tyres', 'grip2', 'All Terrain Tyres 1', 1550, 'Grip +25', 'Grip', 25, '', 0),
(33, 'tyres', 'grip2', 'All Terrain Tyres 2', 1850, 'Grip +30', 'Grip', 30, '', 0),
(34, 'tyres', 'grip2', 'All Terrain Tyres 3', 2150, 'Grip +35', 'Grip', 35, '', 0),
(35, 'tyres', 'grip2', 'All Terrain Tyres 4', 2450, 'Grip +40', 'Grip', 40, '', 0),
(36, 'suspension', 'suspension1', 'Long Travel Shocks 1', 500, 'Suspension range 35 cm', 'SuspensionRange', 35, '', 0),
(37, 'suspension', 'suspension1', 'Long Travel Shocks 2', 1000, 'Suspension range 40 cm', 'SuspensionRange', 40, '', 0),
(38, 'suspension', 'suspension1', 'Long Travel Shocks 3', 1500, 'Suspension range 45 cm', 'SuspensionRange', 45, '', 0),
(39, 'suspension', 'suspension1', 'Long Travel Shocks 4', 2000, 'Suspension range 50 cm', 'SuspensionRange', 50, '', 0),
(40, 'nitrousfuel', 'nitrous1', '3L Nitrous Tank', 1000, 'Carries 3 litres of nitrous', 'NitrousTankSize', 3, '', 0),
(41, 'nitrousfuel', 'nitrous1', '6L Nitrous Tank', 2000, 'Carries 6 litres of nitrous', 'NitrousTankSize', 6, '', 0),
(42, 'nitrousfuel', 'nitrous1', '9L Nitrous Tank', 3000, 'Carries 9 litres of nitrous', 'NitrousTankSize', 9, '', 0),
(43, 'nitrousfuel', 'refill1', '3L Nitrous Refill', 100, 'One refill for the 3L tank', 'NitrousRefill', 3, '', 0),
(44, 'nitrousfuel', 'refill1', '6L Nitrous Refill', 200, 'One refill for the 6L tank', 'NitrousRefill', 6, '', 0),
(45, 'nitrousfuel', 'refill1', '9L Nitrous Refill', 300, 'One refill for the 9L tank', 'NitrousRefill', 9, '', 0),
(46, 'nitrousfuel', 'fuel1', '75L Fuel Tank', 500, 'Carries 75 litres of fuel', 'FuelTankSize', 75, '', 0),
(47, 'nitrousfuel', 'fuel1', '90L Fuel Tank', 900, 'Carries 90 litres of fuel', 'FuelTankSize', 90, '', 0),
(48, 'nitrousfuel', 'fuel1', '105L Fuel Tank', 1400, 'Carries 105 litres of fuel', 'FuelTankSize', 105, '', 0),
(49, 'nitrousfuel', 'fuel1', '120L Fuel Tank', 2000, 'Carries 120 litres of fuel', 'FuelTankSize', 120, '', 0);

CREATE TABLE Dept (Id INTEGER PRIMARY KEY, Title TEXT);
INSERT INTO Dept VALUES (1, 'Sales'), (2, 'Tech');
CREATE TABLE Person (Id INTEGER PRIMARY KEY, Name TEXT, DeptId INTEGER);
INSERT INTO Person VALUES (1, 'Ann', 1), (2, 'Bob', 2), (3, 'Cy', 2), (4, 'Di', 1), (5, 'Ed', 2);
